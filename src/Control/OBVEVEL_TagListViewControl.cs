/*
 * Adapts the shared virtual-mode tag list view for this driver: it adds a comment column, fills it
 * from each tag's comment, and, in the four-argument Initialize, drops the data type page and
 * opens on the tag page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Control.VirtualMode;

namespace BradeVel.Drivers.OBVEVEL.TagData.Control
{
    public class OBVEVEL_TagListViewControl : BradeVel.BaseClasses.EditDriver.TagData.Control.VirtualMode.TagListViewControl
	{
        private ColumnHeader _CommentCHeaderInTag;
        private System.ComponentModel.Container components = null;

		public OBVEVEL_TagListViewControl() : base()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() 
		{
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(OBVEVEL_TagListViewControl));
            this._CommentCHeaderInTag = new System.Windows.Forms.ColumnHeader();
            this._TagListViewTab.SuspendLayout();
            this._TagPage.SuspendLayout();
            this._DataTypePage.SuspendLayout();
            this._ScopePage.SuspendLayout();
            this.SuspendLayout();
            // 
            // _TagPage
            // 
            resources.ApplyResources(this._TagPage, "_TagPage");
            this._TagPage.UseVisualStyleBackColor = true;
            // 
            // _DataTypePage
            // 
            this._DataTypePage.UseVisualStyleBackColor = true;
            // 
            // _ScopePage
            // 
            this._ScopePage.UseVisualStyleBackColor = true;
            // 
            // _TagView
            // 
            this._TagView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._CommentCHeaderInTag});
            // 
            // _CommentCHeaderInTag
            // 
            resources.ApplyResources(this._CommentCHeaderInTag, "_CommentCHeaderInTag");
            // 
            // OBVEVEL_TagListViewControl
            // 
            this.Name = "OBVEVEL_TagListViewControl";
            this._TagListViewTab.ResumeLayout(false);
            this._TagPage.ResumeLayout(false);
            this._DataTypePage.ResumeLayout(false);
            this._ScopePage.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        /// <summary>
        /// Returns one string per column this class adds, so the single comment value lines up with
        /// _CommentCHeaderInTag.
        /// </summary>
        override protected string[] TagInfoToAdditionalViewItem(TagInfo tagInfo, object addressInfo)
        {

            return new string[] { tagInfo.Comment };
        }

        public override void Initialize(IDriverAPIs DrvAPIs, UInt16 model)
        {
            base.Initialize(DrvAPIs, model);
        }
        public override void Initialize(IDriverAPIs DrvAPIs, UInt16 model, bool[] isCheckedView, bool[] isSelectFamilyItems)
        {
            base.Initialize(DrvAPIs, model, isCheckedView, isSelectFamilyItems);

            RemovePage(TAGLISTVIEW_PAGE_INFO.KIND.DataType);
            // Selects the tag page explicitly after the removal so the tab control opens on it.
            _TagListViewTab.SelectedTab = GetTabPage(TAGLISTVIEW_PAGE_INFO.KIND.Tag);
        }
	}
}
