/*
 * Tag information form for this driver: the base form supplies the layout and behavior, while this
 * subclass applies its own localized resources and name and, through the factory override, hands
 * back an OBVEVEL_TagMainInfoControl instead of the base control.
 */
using System.ComponentModel;
using System.Windows.Forms;

using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Form;
using BradeVel.Drivers.OBVEVEL.TagData.Control;

namespace BradeVel.Drivers.OBVEVEL.TagData.Form
{
	/// <summary>
	/// set the tag information.
	/// </summary>
	public class OBVEVEL_TagMainInfoForm : BradeVel.BaseClasses.EditDriver.TagData.Form.TagMainInfoForm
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
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(OBVEVEL_TagMainInfoForm));
            this._pnlOKCancel.SuspendLayout();
            this.SuspendLayout();
            // 
            // OBVEVEL_TagMainInfoForm
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "OBVEVEL_TagMainInfoForm";
            this._pnlOKCancel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public OBVEVEL_TagMainInfoForm() : base()
		{
			// Runs after the base constructor, so resources applied here take precedence for this
			// form.
			InitializeComponent();
		}

		/// <summary>
		/// Return a Driver's TagMainInfoControl.
		/// </summary>
		/// <returns>Driver's TagMainInfoControl</returns>
		protected override TagMainInfoControl NewTagMainInfoControl()
		{
			return new OBVEVEL_TagMainInfoControl();
		}
	}
}
