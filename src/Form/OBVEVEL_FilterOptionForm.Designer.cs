using System.ComponentModel;
using System.Windows.Forms;

namespace BradeVel.Drivers.OBVEVEL.TagData.Form
{
    /// <summary>
    /// Summary description for OBVEVEL_FilterOptionForm.
    /// </summary>
    public class OBVEVEL_FilterOptionForm : BradeVel.BaseClasses.EditDriver.TagData.Form.FilterOptionForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public OBVEVEL_FilterOptionForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        #region Designer generated code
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
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        protected override BradeVel.BaseClasses.EditDriver.TagData.Control.FilterOptionControl NewFilterOptionControl()
        {
            return new BradeVel.Drivers.OBVEVEL.TagData.Control.OBVEVEL_FilterOptionControl();
        }
    }

}
