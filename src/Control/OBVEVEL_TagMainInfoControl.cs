using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Control.DataTypes;
using BradeVel.BaseClasses.EditDriver.TagData.Control.VirtualMode;
using BradeVel.Drivers.OBVEVEL.TagData.Control.DataTypes;
using BradeVel.Drivers.OBVEVEL.TagData.Control.VirtualMode;
using BradeVel.Drivers.OBVEVEL.TagData.Form;

namespace BradeVel.Drivers.OBVEVEL.TagData.Control
{
    /// <summary>
    /// Summary description for OBVEVEL_TagMainInfoControl.
    /// </summary>
    public class OBVEVEL_TagMainInfoControl : TagMainInfoControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public OBVEVEL_TagMainInfoControl()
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

        protected override TagListViewControl NewTagListViewControl() { return new OBVEVEL_TagListViewControl(); }

        protected override EditTagControl NewEditTagControl() { return new OBVEVEL_EditTagControl(); }

        protected override TagAddressControl NewTagAddressControl(uint DriverID) { return new OBVEVEL_TagAddressControl(DriverID); }

        protected override ArrayDataTypeControl NewArrayDataTypeControl(EditDataTypeControl parent) { return new OBVEVEL_ArrayDataTypeControl(parent); }

        protected override BradeVel.BaseClasses.EditDriver.TagData.Form.FilterOptionForm NewFilterOptionForm() { return new OBVEVEL_FilterOptionForm(); }

        protected override BradeVel.BaseClasses.EditDriver.TagData.Form.TagImportForm NewTagImportForm() { return new OBVEVEL_TagImportForm(); }
    }
}
