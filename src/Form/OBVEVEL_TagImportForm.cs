/*
 * Tag import/export setting form for this driver: the base form supplies the layout and behavior,
 * while this subclass applies its own localized resources and name and, through the factory
 * override, hands back an OBVEVEL_TagImportControl instead of the base control.
 */
using System.ComponentModel;
using System.Windows.Forms;

using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Form;
using BradeVel.Drivers.OBVEVEL.TagData.Control;

namespace BradeVel.Drivers.OBVEVEL.TagData.Form
{
	/// <summary>
	/// Tag import/export setting form
	/// </summary>
	public class OBVEVEL_TagImportForm : BradeVel.BaseClasses.EditDriver.TagData.Form.TagImportForm
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(OBVEVEL_TagImportForm));
            this._pnlOKCancel.SuspendLayout();
            this.SuspendLayout();
            // 
            // OBVEVEL_TagImportForm
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "OBVEVEL_TagImportForm";
            this._pnlOKCancel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public OBVEVEL_TagImportForm() : base()
		{
			// Runs after the base constructor, so resources applied here take precedence for this
			// form.
			InitializeComponent();
		}

		/// <summary>
		/// Return a Driver's TagImportControl.
		/// </summary>
		/// <returns>Driver's TagImportControl</returns>
		protected override TagImportControl NewTagImportControl()
		{
			return new OBVEVEL_TagImportControl();
		}
	}
}
