using BradeVel.BaseClasses.EditDriver.TagData.Control;

namespace BradeVel.Drivers.OBVEVEL.TagData.Control
{
    /// <summary>
    /// Summary description for OBVEVEL_FilterOptionControl.
    /// </summary>
    public class OBVEVEL_FilterOptionControl : FilterOptionControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public OBVEVEL_FilterOptionControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // This series offers no filter scope, so the option is turned off after the designer
            // has built the base controls.
            _UseFilterScope.Enabled = false;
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
            // Components are released only on an explicit dispose, not during finalization. The
            // base class is always called either way.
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
