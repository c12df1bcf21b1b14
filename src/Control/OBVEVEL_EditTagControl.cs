/*
 * Extends the tag editor with a comment label and text box, and hides the scope list and its
 * title. When a tag is saved, the comment text is copied into the TagInfo and its comment flag is
 * set. In edit mode with an existing tag, the box is filled from the old comment.
 */
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using System.ComponentModel;
using System.Windows.Forms;

namespace BradeVel.Drivers.OBVEVEL.TagData.Control
{
    public class OBVEVEL_EditTagControl : EditTagControl
    {
        private IContainer components;
        private Label _CommentTitle;
        private TextBox _CommentTxt;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(OBVEVEL_EditTagControl));
            this._CommentTitle = new Label();
            this._CommentTxt = new TextBox();
            SuspendLayout();
            // 
            // _TagNameTitle
            // 
            resources.ApplyResources(_TagNameTitle, "_TagNameTitle");
            // 
            // _DataTypeTitle
            // 
            resources.ApplyResources(_DataTypeTitle, "_DataTypeTitle");
            // 
            // _TagNameTxt
            // 
            resources.ApplyResources(_TagNameTxt, "_TagNameTxt");
            // 
            // _DataTypeList
            // 
            resources.ApplyResources(_DataTypeList, "_DataTypeList");
            // 
            // _ScopeList
            // 
            resources.ApplyResources(_ScopeList, "_ScopeList");
            // 
            // _CommentTitle
            // 
            resources.ApplyResources(this._CommentTitle, "_CommentTitle");
            this._CommentTitle.Name = "_CommentTitle";
            // 
            // _CommentTxt
            // 
            resources.ApplyResources(this._CommentTxt, "_CommentTxt");
            this._CommentTxt.Name = "_CommentTxt";
            // 
            // OBVEVEL_EditTagControl
            // 
            this.Controls.Add(this._CommentTitle);
            this.Controls.Add(this._CommentTxt);
            this.Name = "OBVEVEL_EditTagControl";
            this.Controls.SetChildIndex(this._ScopeList, 0);
            this.Controls.SetChildIndex(this._ScopeNameTitle, 0);
            this.Controls.SetChildIndex(this._TagNameTitle, 0);
            this.Controls.SetChildIndex(this._DataTypeTitle, 0);
            this.Controls.SetChildIndex(this._TagNameTxt, 0);
            this.Controls.SetChildIndex(this._DataTypeList, 0);
            this.Controls.SetChildIndex(this._CommentTxt, 0);
            this.Controls.SetChildIndex(this._CommentTitle, 0);
            ResumeLayout(false);
            PerformLayout();
        }

        public OBVEVEL_EditTagControl()
        {
            InitializeComponent();
            _ScopeList.Visible = false;
            _ScopeNameTitle.Visible = false;
        }

        protected override bool SetAdditionalInfo(TagInfo Info)
        {
            Info.Comment = _CommentTxt.Text;
            Info.SetCommentFlag();
            return true;
        }

        protected override void UpdateAdditionalInfo()
        {
            // Outside edit mode, or without an old tag, the box keeps its current text.
            if ((_OldTagInfo == null) || !_EditMode)
            {
                return;
            }
            _CommentTxt.Text = _OldTagInfo.Comment;
        }
    }
}
