// Stand-in for the host editor: the tag screens' controls that the driver's controls derive
// from, and the host dialog that holds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData.Control.DataGridViewElements;
using BradeVel.BaseClasses.EditDriver.TagData.Control.DataTypes;
using BradeVel.BaseClasses.EditDriver.TagData.Control.VirtualMode;
using WinControl = System.Windows.Forms.Control;

namespace BradeVel.BaseClasses.EditDriver.TagData
{
    /// <summary>A list view row with rows under it.</summary>
    public class TreeListViewItem : ListViewItem
    {
        public readonly List<TreeListViewItem> Nodes = new List<TreeListViewItem>();

        public TreeListViewItem(string[] items) : base(items) { }
    }

    /// <summary>A list view that shows TreeListViewItem rows under their parents, indented.</summary>
    public class TreeListView : ListView
    {
        public readonly List<TreeListViewItem> Nodes = new List<TreeListViewItem>();

        public TreeListView()
        {
            View = View.Details;
            FullRowSelect = true;
        }

        public void UpdateView()
        {
            BeginUpdate();
            Items.Clear();
            AddNodes(Nodes, 0);
            EndUpdate();
        }

        private void AddNodes(List<TreeListViewItem> nodes, int level)
        {
            foreach (TreeListViewItem node in nodes)
            {
                node.IndentCount = level;
                Items.Add(node);
                AddNodes(node.Nodes, level + 1);
            }
        }
    }

    /// <summary>A dialog with OK and Cancel below its content.</summary>
    public class HostDialog : System.Windows.Forms.Form
    {
        protected Panel _pnlOKCancel = new Panel();
        protected Button _OKBtn = new Button();

        public HostDialog()
        {
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(92, 6) };
            _OKBtn.Text = "OK";
            _OKBtn.DialogResult = DialogResult.OK;
            _OKBtn.Location = new Point(8, 6);
            _pnlOKCancel.Controls.AddRange(new WinControl[] { _OKBtn, cancel });
            _pnlOKCancel.Dock = DockStyle.Bottom;
            _pnlOKCancel.Height = 36;
            Controls.Add(_pnlOKCancel);
            AcceptButton = _OKBtn;
            CancelButton = cancel;
        }

        /// <summary>Puts a control above the buttons, filling the rest.</summary>
        public void AddFill(WinControl content)
        {
            ClientSize = new Size(content.Width, content.Height + _pnlOKCancel.Height);
            content.Dock = DockStyle.Fill;
            Controls.Add(content);
            content.BringToFront();
        }
    }
}

namespace BradeVel.BaseClasses.EditDriver.TagData.Control
{
    /// <summary>Edits one tag: name, data type and scope; Add or Update stores it.</summary>
    public class EditTagControl : UserControl
    {
        protected Label _TagNameTitle = new Label { Text = "Tag name", Location = new Point(8, 11) };
        protected Label _DataTypeTitle = new Label { Text = "Data type", Location = new Point(8, 39) };
        protected Label _ScopeNameTitle = new Label { Text = "Scope", Location = new Point(8, 67) };
        protected TextBox _TagNameTxt = new TextBox { Location = new Point(110, 8), Width = 200 };
        protected ComboBox _DataTypeList = new ComboBox { Location = new Point(110, 36), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
        protected ComboBox _ScopeList = new ComboBox { Location = new Point(110, 64), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
        protected Button _ApplyBtn = new Button { Location = new Point(330, 8), Width = 90 };
        protected TagInfo _OldTagInfo;
        protected bool _EditMode;
        private TagFile m_TagFile;

        public event EventHandler Applied;

        public EditTagControl()
        {
            _ApplyBtn.Click += (s, e) => Apply();
            Controls.AddRange(new WinControl[] { _TagNameTitle, _DataTypeTitle, _ScopeNameTitle, _TagNameTxt, _DataTypeList, _ScopeList, _ApplyBtn });
            Size = new Size(440, 96);
        }

        /// <summary>Shows a tag for editing, or an empty form for a new tag when info is null.</summary>
        public void Initialize(TagFile file, TagInfo info)
        {
            m_TagFile = file;
            _OldTagInfo = info;
            _EditMode = info != null;
            _DataTypeList.Items.AddRange(file.GetTypeNames().ToArray());
            _ScopeList.Enabled = file.IsSuportScopeInfo;
            _ApplyBtn.Text = _EditMode ? "Update" : "Add";
            if (_EditMode)
            {
                _TagNameTxt.Text = info.Name;
                _DataTypeList.SelectedItem = info.TypeName;
            }
            UpdateAdditionalInfo();
        }

        protected virtual bool SetAdditionalInfo(TagInfo Info) { return true; }

        protected virtual void UpdateAdditionalInfo() { }

        /// <summary>Adds the tag, or replaces the edited one, when the tag file accepts it.</summary>
        public uint Apply()
        {
            TagInfo info = _EditMode ? _OldTagInfo.Clone() : m_TagFile.NewTagInfoHelper();
            info.Name = _TagNameTxt.Text.Trim();
            info.TypeName = Convert.ToString(_DataTypeList.SelectedItem);
            if (!SetAdditionalInfo(info)) return UPIError.ERR_FORMAT;
            uint ret = m_TagFile.IsValidTagInfo(info, _EditMode && info.Name == _OldTagInfo.Name);
            if (ret != UPIError.NO_ERROR)
            {
                MessageHook.Show("The tag is refused: code " + ret);
                return ret;
            }
            int index = m_TagFile.Tags.IndexOf(_OldTagInfo);
            if (_EditMode && index >= 0) m_TagFile.Tags[index] = info;
            else m_TagFile.Tags.Add(info);
            _OldTagInfo = info;
            _EditMode = true;
            _ApplyBtn.Text = "Update";
            if (Applied != null) Applied(this, EventArgs.Empty);
            return ret;
        }
    }

    /// <summary>Filter options: a name filter and the scope option.</summary>
    public class FilterOptionControl : UserControl
    {
        protected Label _FilterNameTitle = new Label { Text = "Name contains", Location = new Point(8, 11) };
        protected TextBox _FilterNameTxt = new TextBox { Location = new Point(110, 8), Width = 200 };
        protected CheckBox _UseFilterScope = new CheckBox { Text = "Filter by scope", Location = new Point(8, 36), Width = 200 };

        public FilterOptionControl()
        {
            Controls.AddRange(new WinControl[] { _FilterNameTitle, _FilterNameTxt, _UseFilterScope });
            Size = new Size(320, 64);
        }

        public string FilterName { get { return _FilterNameTxt.Text; } }
    }

    /// <summary>A tag file's name and whether to import it or export to it.</summary>
    public class TagImportControl : UserControl
    {
        protected Label _FileNameTitle = new Label { Text = "Tag file", Location = new Point(8, 11) };
        protected TextBox _FileNameTxt = new TextBox { Location = new Point(110, 8), Width = 260 };
        protected RadioButton _ImportRadio = new RadioButton { Text = "Import", Location = new Point(110, 36), Checked = true };
        protected RadioButton _ExportRadio = new RadioButton { Text = "Export", Location = new Point(220, 36) };

        public TagImportControl()
        {
            Controls.AddRange(new WinControl[] { _FileNameTitle, _FileNameTxt, _ImportRadio, _ExportRadio });
            Size = new Size(380, 64);
        }

        public string FileName { get { return _FileNameTxt.Text; } }

        public bool IsImport { get { return _ImportRadio.Checked; } }
    }

    /// <summary>Name and base type of a new array type, with its dimension grid.</summary>
    public class EditDataTypeControl : UserControl
    {
        protected Label _NameTitle = new Label { Text = "Type name", Location = new Point(8, 11) };
        protected Label _BaseTypeTitle = new Label { Text = "Base type", Location = new Point(8, 39) };
        protected TextBox _NameTxt = new TextBox { Location = new Point(110, 8), Width = 200 };
        protected ComboBox _BaseTypeList = new ComboBox { Location = new Point(110, 36), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
        protected ArrayDataTypeControl _ArrayControl;
        public readonly TagFile TagFileObj;

        public EditDataTypeControl(TagFile file)
        {
            TagFileObj = file;
            _BaseTypeList.Items.AddRange(file.GetTypeNames().ToArray());
            Controls.AddRange(new WinControl[] { _NameTitle, _BaseTypeTitle, _NameTxt, _BaseTypeList });
            Size = new Size(340, 250);
        }

        public void SetArrayControl(ArrayDataTypeControl control)
        {
            _ArrayControl = control;
            control.Location = new Point(8, 64);
            Controls.Add(control);
        }

        /// <summary>Adds the array type to the tag file when the file accepts it.</summary>
        public uint Apply()
        {
            TagDataType type = TagFileObj.NewTagDataTypeHelper();
            type.Name = _NameTxt.Text.Trim();
            type.Type = (uint)TagDataType.TypeID.ID_ARRAY;
            ArrayInfo array = (ArrayInfo)type.CreateSubInfo(TagDataType.TypeID.ID_ARRAY);
            array.BaseTypeName = Convert.ToString(_BaseTypeList.SelectedItem);
            _ArrayControl.GetDimensions(array.DimensionList);
            type.SubInfo = array;
            uint ret = TagFileObj.IsValidDataType(type, false);
            if (ret == UPIError.NO_ERROR) TagFileObj.AddTagDataType(type, TagFileObj.GetAddressInfoList(type), false);
            else MessageHook.Show("The data type is refused: code " + ret);
            return ret;
        }
    }

    /// <summary>The tag dialog's content: tag list, address tree, tag editor and commands.</summary>
    public class TagMainInfoControl : UserControl
    {
        protected TagListViewControl _TagList;
        protected TagAddressControl _TagAddress;
        protected EditTagControl _EditTag;
        private readonly SplitContainer m_Split = new SplitContainer { Dock = DockStyle.Fill };
        private readonly Panel m_EditPanel = new Panel { Dock = DockStyle.Bottom, Height = 100 };
        private readonly FlowLayoutPanel m_Buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
        private DriverTagData m_TagData;

        public TagMainInfoControl()
        {
            AddButton("New tag", (s, e) => ShowEditTag(null));
            AddButton("Filter...", (s, e) => ShowFilter());
            AddButton("Import/Export...", (s, e) => ShowImport());
            AddButton("New array type...", (s, e) => ShowNewArrayType());
            Controls.AddRange(new WinControl[] { m_Split, m_EditPanel, m_Buttons });
            Size = new Size(800, 460);
            m_Split.SplitterDistance = 400;
        }

        private void AddButton(string text, EventHandler click)
        {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            m_Buttons.Controls.Add(button);
        }

        protected virtual TagListViewControl NewTagListViewControl() { return new TagListViewControl(); }

        protected virtual EditTagControl NewEditTagControl() { return new EditTagControl(); }

        protected virtual TagAddressControl NewTagAddressControl(uint DriverID) { return new TagAddressControl(DriverID); }

        protected virtual ArrayDataTypeControl NewArrayDataTypeControl(EditDataTypeControl parent) { return new ArrayDataTypeControl(parent); }

        protected virtual Form.FilterOptionForm NewFilterOptionForm() { return new Form.FilterOptionForm(); }

        protected virtual Form.TagImportForm NewTagImportForm() { return new Form.TagImportForm(); }

        public void Initialize(DriverTagData TagData)
        {
            m_TagData = TagData;
            _TagList = NewTagListViewControl();
            _TagList.Dock = DockStyle.Fill;
            _TagList.TagFileObj = TagData.TagFile;
            _TagList.Initialize(TagData.Property.DriverAPIs, TagData.TagFile.Model);
            _TagList.SelectedTagChanged += (s, e) => { ShowEditTag(_TagList.SelectedTag); _TagAddress.ShowTag(_TagList.SelectedTag); };
            _TagAddress = NewTagAddressControl(TagData.Property.DriverID);
            _TagAddress.Dock = DockStyle.Fill;
            m_Split.Panel1.Controls.Add(_TagList);
            m_Split.Panel2.Controls.Add(_TagAddress);
            _TagAddress.Initialize(TagData.TagFile);
            ShowEditTag(null);
        }

        /// <summary>A new edit control for the tag, or for a new tag when tag is null.</summary>
        private void ShowEditTag(TagInfo tag)
        {
            if (_EditTag != null) _EditTag.Dispose();
            _EditTag = NewEditTagControl();
            _EditTag.Dock = DockStyle.Fill;
            _EditTag.Initialize(m_TagData.TagFile, tag);
            _EditTag.Applied += (s, e) => _TagList.RefreshView();
            m_EditPanel.Controls.Add(_EditTag);
        }

        private void ShowFilter()
        {
            using (Form.FilterOptionForm form = NewFilterOptionForm())
                if (form.ShowDialog(this) == DialogResult.OK) _TagList.FilterName = form.FilterName;
        }

        private void ShowImport()
        {
            using (Form.TagImportForm form = NewTagImportForm())
            {
                form.TagFileObj = m_TagData.TagFile;
                form.ShowDialog(this);
            }
            _TagList.RefreshView();
            ShowEditTag(null);
        }

        private void ShowNewArrayType()
        {
            using (HostDialog form = new HostDialog { Text = "New array type" })
            {
                EditDataTypeControl edit = new EditDataTypeControl(m_TagData.TagFile);
                edit.SetArrayControl(NewArrayDataTypeControl(edit));
                form.AddFill(edit);
                form.FormClosing += (s, e) => e.Cancel = form.DialogResult == DialogResult.OK && edit.Apply() != UPIError.NO_ERROR;
                if (form.ShowDialog(this) == DialogResult.OK) ShowEditTag(null);
            }
        }
    }
}

namespace BradeVel.BaseClasses.EditDriver.TagData.Control.DataGridViewElements
{
    /// <summary>A grid column of numbers kept inside Minimum..Maximum.</summary>
    public class DGVNumericUpDownColumn : DataGridViewTextBoxColumn
    {
        public decimal Minimum = 0;
        public decimal Maximum = 100;

        public DGVNumericUpDownColumn()
        {
            CellTemplate = new DGVNumericUpDownCell();
            ValueType = typeof(decimal);
        }
    }

    public class DGVNumericUpDownCell : DataGridViewTextBoxCell
    {
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            DGVNumericUpDownColumn column = (DGVNumericUpDownColumn)OwningColumn;
            decimal value;
            decimal.TryParse(Convert.ToString(formattedValue), out value);
            return Math.Max(column.Minimum, Math.Min(column.Maximum, value));
        }
    }
}

namespace BradeVel.BaseClasses.EditDriver.TagData.Control.DataTypes
{
    /// <summary>How ArrayDataTypeControl classes a data type's kind.</summary>
    public enum DataTypesEnum : uint
    {
        USER_DEFINED = TagDataType.TypeID.ID_STRUCT,
    }

    /// <summary>The dimensions of an array type: a grid of lower and upper bounds.</summary>
    public class ArrayDataTypeControl : UserControl
    {
        private readonly EditDataTypeControl m_Parent;
        private readonly DataGridView dgvArrayScale = new DataGridView { Name = "dgvArrayScale", AllowUserToAddRows = false, Size = new Size(300, 110) };
        private readonly Button m_AddBtn = new Button { Text = "Add dimension", Location = new Point(0, 116), Width = 120 };

        public int MaxDimension = 1;

        public ArrayDataTypeControl(EditDataTypeControl parent)
        {
            m_Parent = parent;
            dgvArrayScale.Columns.Add(new DGVNumericUpDownColumn { HeaderText = "Lower bound" });
            dgvArrayScale.Columns.Add(new DGVNumericUpDownColumn { HeaderText = "Upper bound" });
            m_AddBtn.Click += (s, e) => AddDimension();
            Controls.AddRange(new WinControl[] { dgvArrayScale, m_AddBtn });
            Size = new Size(310, 144);
        }

        public TagFile TagFile { get { return m_Parent == null ? null : m_Parent.TagFileObj; } }

        /// <summary>A new row, while there are fewer than MaxDimension.</summary>
        public bool AddDimension()
        {
            if (dgvArrayScale.Rows.Count >= MaxDimension) return false;
            dgvArrayScale.Rows.Add(0m, 0m);
            return true;
        }

        public void GetDimensions(ArrayList DimensionList)
        {
            foreach (DataGridViewRow row in dgvArrayScale.Rows)
                DimensionList.Add(new ArrayInfo.DimensionInfo { LowerBound = Convert.ToInt64(row.Cells[0].Value), UpperBound = Convert.ToInt64(row.Cells[1].Value) });
        }
    }
}

namespace BradeVel.BaseClasses.EditDriver.TagData.Control.VirtualMode
{
    public class TAGLISTVIEW_PAGE_INFO
    {
        public enum KIND { Tag, DataType, Scope }
    }

    /// <summary>The tag list: tag, data type and scope pages.</summary>
    public class TagListViewControl : UserControl
    {
        protected TabControl _TagListViewTab = new TabControl { Dock = DockStyle.Fill };
        protected TabPage _TagPage = new TabPage("Tags");
        protected TabPage _DataTypePage = new TabPage("Data types");
        protected TabPage _ScopePage = new TabPage("Scopes");
        protected ListView _TagView = new ListView { View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false, Dock = DockStyle.Fill };
        public TagFile TagFileObj;
        private string m_FilterName = "";

        public event EventHandler SelectedTagChanged;

        public TagListViewControl()
        {
            _TagView.Columns.Add("Name", 120);
            _TagView.Columns.Add("Data type", 100);
            _TagView.SelectedIndexChanged += (s, e) => { if (SelectedTag != null && SelectedTagChanged != null) SelectedTagChanged(this, e); };
            _TagPage.Controls.Add(_TagView);
            Controls.Add(_TagListViewTab);
        }

        public virtual void Initialize(IDriverAPIs DrvAPIs, UInt16 model)
        {
            Initialize(DrvAPIs, model, null, null);
        }

        /// <summary>Builds the pages and lists the tags.</summary>
        public virtual void Initialize(IDriverAPIs DrvAPIs, UInt16 model, bool[] isCheckedView, bool[] isSelectFamilyItems)
        {
            _TagListViewTab.TabPages.Clear();
            _TagListViewTab.TabPages.AddRange(new[] { _TagPage, _DataTypePage, _ScopePage });
            RefreshView();
        }

        public TabPage GetTabPage(TAGLISTVIEW_PAGE_INFO.KIND kind)
        {
            return kind == TAGLISTVIEW_PAGE_INFO.KIND.Tag ? _TagPage : kind == TAGLISTVIEW_PAGE_INFO.KIND.DataType ? _DataTypePage : _ScopePage;
        }

        public void RemovePage(TAGLISTVIEW_PAGE_INFO.KIND kind) { _TagListViewTab.TabPages.Remove(GetTabPage(kind)); }

        /// <summary>Values of the columns a driver adds after name and type.</summary>
        protected virtual string[] TagInfoToAdditionalViewItem(TagInfo tagInfo, object addressInfo) { return new string[0]; }

        public TagInfo SelectedTag
        {
            get { return _TagView.SelectedItems.Count == 0 ? null : (TagInfo)_TagView.SelectedItems[0].Tag; }
        }

        /// <summary>Only tags whose names hold this text are listed.</summary>
        public string FilterName
        {
            get { return m_FilterName; }
            set { m_FilterName = value; RefreshView(); }
        }

        public void RefreshView()
        {
            _TagView.Items.Clear();
            foreach (TagInfo tag in TagFileObj.Tags.Cast<TagInfo>().Where(tag => tag.Name.Contains(m_FilterName)))
                _TagView.Items.Add(new ListViewItem(new[] { tag.Name, tag.TypeName }.Concat(TagInfoToAdditionalViewItem(tag, null)).ToArray()) { Tag = tag });
        }
    }

    /// <summary>The address tree of the selected tag: one row per member or array element.</summary>
    public class TagAddressControl : UserControl
    {
        protected TreeListView TreeListViewObj = new TreeListView { Dock = DockStyle.Fill };
        public TagFile TagFileObj;
        /// <summary>The most rows a tree gets.</summary>
        public int ItemLimit = 10000;
        private int m_ItemCount;

        /// <summary>DriverID names the driver whose tags are shown; the stand-in has one driver.</summary>
        public TagAddressControl(uint DriverID)
        {
            Controls.Add(TreeListViewObj);
        }

        public void Initialize(TagFile file)
        {
            TagFileObj = file;
            InitializeTreeListView();
        }

        protected virtual void InitializeTreeListView()
        {
            TreeListViewObj.Columns.Clear();
            TreeListViewObj.Columns.Add(GetTreeListViewTagNameColumnName());
            TreeListViewObj.Columns.Add("Type");
            TreeListViewObj.Columns.Add("Address");
        }

        protected virtual string GetTreeListViewTagNameColumnName() { return "Name"; }

        protected int GetTreeListViewColumnCount() { return TreeListViewObj.Columns.Count; }

        protected bool GetTreeListViewAddressDisp() { return true; }

        /// <summary>The tree of a tag: the tag, then its members or elements.</summary>
        public void ShowTag(TagInfo tag)
        {
            TreeListViewObj.Nodes.Clear();
            m_ItemCount = 0;
            TreeListViewItem root;
            if (SetItem(tag.Type, new[] { tag.Name, tag.TypeName, GetAddressStringArrayDimension(tag, 0, null) }, null, out root) && TagFileObj.IsUserDefinedDataType(tag.Type))
                SetTreeListViewNodeItemsBranch(tag, TagFileObj.UserType(tag.Type), root, 0, 0);
            TreeListViewObj.UpdateView();
        }

        /// <summary>Rows for the members of a structure, or the elements of an array.</summary>
        protected void SetTreeListViewNodeItemsBranch(TagInfo StartTagInfo, TagDataType DataType, TreeListViewItem ParentNode, uint AddressOffset, uint State)
        {
            ArrayInfo array = DataType.SubInfo as ArrayInfo;
            if (array != null)
            {
                bool OverLimit = false;
                int[] EachCurrentNum = array.DimensionList.Cast<ArrayInfo.DimensionInfo>().Select(dinfo => (int)dinfo.LowerBound).ToArray();
                SetTreeListViewNodeArrayDimension(StartTagInfo, 0, array, ParentNode, EachCurrentNum, AddressOffset, State, ref OverLimit);
                return;
            }
            foreach (TagInfo member in DataType.MemberList ?? new ArrayList())
            {
                TreeListViewItem item;
                if (!SetItem(member.Type, new[] { member.Name, GetTagTypeString(member.Type), GetAddressStringArrayDimension(StartTagInfo, AddressOffset, null) }, ParentNode, out item)) return;
                if (TagFileObj.IsUserDefinedDataType(member.Type)) SetTreeListViewNodeItemsBranch(StartTagInfo, TagFileObj.UserType(member.Type), item, AddressOffset, State);
                AddressOffset += TagFileObj.GetDataSize(member.Type);
            }
        }

        protected virtual bool SetTreeListViewNodeArrayDimension(TagInfo StartTagInfo, int CurrentDimensionPos, ArrayInfo DataArrayInfo, TreeListViewItem ParentNode, int[] EachCurrentNum, uint AddressOffsetTop, uint State, ref bool OverLimit)
        {
            return false;
        }

        /// <summary>The type behind a pointer or alias; the stand-in has neither.</summary>
        protected bool GetBaseTypeForPointerAlias(uint type, ref uint BaseType)
        {
            BaseType = type;
            return true;
        }

        /// <summary>The bit offset of the element at EachCurrentNum.</summary>
        protected uint UpdateAddressOffsetArrayDimension(uint AddressOffsetTop, ArrayInfo DataArrayInfo, int[] EachCurrentNum)
        {
            long index = 0;
            for (int i = 0; i < EachCurrentNum.Length; i++)
            {
                ArrayInfo.DimensionInfo dinfo = (ArrayInfo.DimensionInfo)DataArrayInfo.DimensionList[i];
                index = index * (dinfo.UpperBound - dinfo.LowerBound + 1) + EachCurrentNum[i] - dinfo.LowerBound;
            }
            return (uint)(AddressOffsetTop + index * TagFileObj.GetDataSize(DataArrayInfo.BaseType));
        }

        protected string GetStringArrayDimension(int CurrentDimensionPos, int[] EachCurrentNum)
        {
            return "[" + string.Join(",", EachCurrentNum.Take(CurrentDimensionPos + 1)) + "]";
        }

        protected string GetTagTypeString(uint type) { return TagFileObj.GetTypeName(type); }

        /// <summary>The offset from the tag, in bits.</summary>
        protected string GetAddressStringArrayDimension(TagInfo StartTagInfo, uint AddressOffset, ArrayInfo DataArrayInfo)
        {
            return "+" + AddressOffset;
        }

        /// <summary>A row under ParentNode (a top row when null); false past ItemLimit.</summary>
        protected bool SetItem(uint type, string[] columnData, TreeListViewItem ParentNode, out TreeListViewItem item)
        {
            item = null;
            if (m_ItemCount >= ItemLimit) return false;
            m_ItemCount++;
            item = new TreeListViewItem(columnData);
            (ParentNode == null ? TreeListViewObj.Nodes : ParentNode.Nodes).Add(item);
            return true;
        }
    }
}
