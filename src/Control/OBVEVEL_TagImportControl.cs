using BradeVel.BaseClasses.EditDriver.TagData.Control;

namespace BradeVel.Drivers.OBVEVEL.TagData.Control
{
    /// <summary>
    /// Summary description for OBVEVEL_TagImportControl.
    /// </summary>
    public class OBVEVEL_TagImportControl : TagImportControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public OBVEVEL_TagImportControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
    }
}
