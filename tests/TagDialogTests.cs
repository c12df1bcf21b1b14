/*
 * Drives the driver's tag dialog as the host does. Each test builds tag data holding three tags,
 * shows OBVEVEL_TagMainInfoForm without blocking, and reaches the inner list, edit, filter,
 * import, address and array controls through Host reflection. Modal dialogs are answered through
 * Dialogs.Answer, and refusals are read from the messages collected in m_Messages.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.Drivers;
using BradeVel.Drivers.OBVEVEL.TagData;
using BradeVel.Drivers.OBVEVEL.TagData.Form;
using Xunit;

public class TagDialogTests : System.IDisposable
{
    readonly List<string> m_Messages = new List<string>();
    readonly TagFile m_File;
    readonly object m_Main;
    readonly OBVEVEL_TagMainInfoForm m_Form = new OBVEVEL_TagMainInfoForm();

    /// <summary>The tag dialog as the example opens it over a file of two commented tags.</summary>
    public TagDialogTests()
    {
        MessageHook.Show = m_Messages.Add;
        OBVEVEL_DriverTagData data = new OBVEVEL_DriverTagData(0, false, new DriverProperty { DriverAPIs = new DriverRuntimeAPIs() });
        m_File = data.TagFile;
        // Valve has an empty comment, and export later writes it back without the trailing comma.
        TagDataTests.Load(m_File, "TAG,Pump,INT,feed pump", "TAG,Valve,BOOL,", "TAG,Pipe,TIMER,pipe timer");
        m_Form.Initialize(data);
        // Showing the form creates the controls, and Control.Visible reads false for any control
        // whose parent chain is hidden, so the scope-list check only means something on a shown
        // form.
        m_Form.Show();
        m_Main = Host.Field<object>(m_Form, "_TagMainInfo");
    }

    public void Dispose() { m_Form.Dispose(); }

    ListView TagView { get { return Host.Field<ListView>(Host.Field<object>(m_Main, "_TagList"), "_TagView"); } }

    /// <summary>
    /// Each row reads "name|type|comment".
    /// </summary>
    IEnumerable<string> Rows { get { return TagView.Items.Cast<ListViewItem>().Select(item => string.Join("|", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(sub => sub.Text))); } }

    object Edit(int row)
    {
        TagView.Items[row].Selected = true;
        return Host.Field<object>(m_Main, "_EditTag");
    }

    [Fact]
    public void ListShowsCommentsWithoutDataTypePage()
    {
        Assert.Equal(new[] { "Pump|INT|feed pump", "Valve|BOOL|", "Pipe|TIMER|pipe timer" }, Rows);
        object list = Host.Field<object>(m_Main, "_TagList");
        TabControl tabs = Host.Field<TabControl>(list, "_TagListViewTab");
        Assert.Equal(new[] { "Tags", "Scopes" }, tabs.TabPages.Cast<TabPage>().Select(page => page.Text));
        Assert.Same(Host.Field<TabPage>(list, "_TagPage"), tabs.SelectedTab);
    }

    [Fact]
    public void EditingATagShowsAndStoresItsComment()
    {
        // Selecting a row loads that tag into the edit panel that Edit returns.
        object edit = Edit(2);
        Assert.Equal("Pipe", Host.Field<TextBox>(edit, "_TagNameTxt").Text);
        Assert.Equal("TIMER", Host.Field<ComboBox>(edit, "_DataTypeList").SelectedItem);
        Assert.False(Host.Field<ComboBox>(edit, "_ScopeList").Visible);
        TextBox comment = Host.Field<TextBox>(edit, "_CommentTxt");
        Assert.Equal("pipe timer", comment.Text);
        comment.Text = "main pipe";
        Assert.Equal(0u, Host.Call(edit, "Apply"));
        Assert.Equal("main pipe", ((TagInfo)m_File.Tags[2]).Comment);
        Assert.Equal("Pipe|TIMER|main pipe", Rows.Last());
    }

    [Fact]
    public void NewTagStartsEmptyAndARefusedTagChangesNothing()
    {
        Edit(0);
        // The null is wrapped in an array so Invoke gets one null argument instead of a null
        // argument list. Edit(0) came first, so the empty comment shows that the earlier "feed
        // pump" was cleared.
        Host.Call(m_Main, "ShowEditTag", new object[] { null });
        object edit = Host.Field<object>(m_Main, "_EditTag");
        Assert.Equal("", Host.Field<TextBox>(edit, "_CommentTxt").Text);
        Host.Field<TextBox>(edit, "_TagNameTxt").Text = "D100";
        Host.Field<ComboBox>(edit, "_DataTypeList").SelectedItem = "INT";
        // The refused tag adds nothing and produces exactly one message. The same panel then takes
        // a valid name and appends a row with an empty comment.
        Assert.Equal(9u, Host.Call(edit, "Apply"));
        Assert.Equal(3, m_File.Tags.Count);
        Assert.Contains("code 9", Assert.Single(m_Messages));
        Host.Field<TextBox>(edit, "_TagNameTxt").Text = "Tank";
        Assert.Equal(0u, Host.Call(edit, "Apply"));
        Assert.Equal("Tank|INT|", Rows.Last());
    }

    [Fact]
    public void FilterFormHasNoScopeAndNarrowsTheList()
    {
        Dialogs.Answer(() => Host.Call(m_Main, "ShowFilter"), dialog =>
        {
            object control = Host.Field<object>(dialog, "_FilterOption");
            Assert.Equal("OBVEVEL_FilterOptionControl", control.GetType().Name);
            Assert.False(Host.Field<CheckBox>(control, "_UseFilterScope").Enabled);
            // "Pi" keeps Pipe and drops Pump, even though both start with P.
            Host.Field<TextBox>(control, "_FilterNameTxt").Text = "Pi";
            dialog.DialogResult = DialogResult.OK;
        });
        Assert.Equal(new[] { "Pipe|TIMER|pipe timer" }, Rows);
    }

    [Fact]
    public void ImportAddsTagsAndReportsRefusedLinesExportWritesTheFile()
    {
        string import = Path.GetTempFileName(), export = Path.GetTempFileName();
        File.WriteAllLines(import, new[] { "TAG,Fan,WORD,roof fan", "TAG,Pump,INT" });
        ImportExport(import, true);
        Assert.Equal("Fan|WORD|roof fan", Rows.Last());
        Assert.Contains("line 2: code 2", Assert.Single(m_Messages));
        ImportExport(export, false);
        Assert.Equal(new[] { "TAG,Pump,INT,feed pump", "TAG,Valve,BOOL", "TAG,Pipe,TIMER,pipe timer", "TAG,Fan,WORD,roof fan" }, File.ReadAllLines(export));
    }

    void ImportExport(string path, bool import)
    {
        Dialogs.Answer(() => Host.Call(m_Main, "ShowImport"), dialog =>
        {
            object control = Host.Field<object>(dialog, "_TagImport");
            Assert.Equal("OBVEVEL_TagImportControl", control.GetType().Name);
            Host.Field<TextBox>(control, "_FileNameTxt").Text = path;
            Host.Field<RadioButton>(control, import ? "_ImportRadio" : "_ExportRadio").Checked = true;
            Host.Field<Button>(dialog, "_OKBtn").PerformClick();
        });
    }

    /// <summary>The address tree of a tag of the given type: indented "name|type|address" rows.</summary>
    string[] Tree(string type, string[] lines, int limit = 10000)
    {
        Assert.Empty(TagDataTests.Load(m_File, lines.Concat(new[] { "TAG,T," + type }).ToArray()));
        object address = Host.Field<object>(m_Main, "_TagAddress");
        address.GetType().GetField("ItemLimit").SetValue(address, limit);
        Host.Call(Host.Field<object>(m_Main, "_TagList"), "RefreshView");
        TagView.Items[TagView.Items.Count - 1].Selected = true;
        return Host.Field<ListView>(address, "TreeListViewObj").Items.Cast<ListViewItem>()
            .Select(item => new string(' ', item.IndentCount) + string.Join("|", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(sub => sub.Text))).ToArray();
    }

    [Fact]
    public void AddressTreeListsEveryArrayElement()
    {
        // The last index varies fastest, and INT elements lie 16 apart, up to [1,2] at +80.
        Assert.Equal(new[] { "T|Grid|+0", " [0,0]|INT|+0", " [0,1]|INT|+16", " [0,2]|INT|+32", " [1,0]|INT|+48", " [1,1]|INT|+64", " [1,2]|INT|+80" },
            Tree("Grid", new[] { "TYPE,Grid,ARRAY,INT,0..1,0..2" }));
    }

    [Fact]
    public void AddressTreeExpandsStructureElements()
    {
        // Motor takes Run at +0 and Count at +1, so its size is 17 and element [2] starts at +17.
        Assert.Equal(new[] { "T|Motors|+0", " [1]|Motor|+0", "  Run|BOOL|+0", "  Count|INT|+1", " [2]|Motor|+17", "  Run|BOOL|+17", "  Count|INT|+18" },
            Tree("Motors", new[] { "TYPE,Motor,STRUCT,Run:BOOL,Count:INT", "TYPE,Motors,ARRAY,Motor,1..2" }));
    }

    [Fact]
    public void AddressTreeWalksThreeDimensionsOnce()
    {
        // Dimensions of 2, 2 and 3 give 12 distinct elements, and negative bounds count like the
        // others.
        string[] rows = Tree("Cube", new[] { "TYPE,Cube,ARRAY,BOOL,0..1,-1..0,5..7" }).Skip(1).Select(row => row.Split('|')[0].Trim()).ToArray();
        Assert.Equal(12, rows.Distinct().Count());
        Assert.Equal(new[] { "[0,-1,5]", "[0,-1,6]", "[0,-1,7]", "[0,0,5]" }, rows.Take(4));
        Assert.Equal("[1,0,7]", rows.Last());
    }

    [Fact]
    public void AddressTreeStopsAtTheItemLimit()
    {
        // A limit of 4 keeps the root row plus three elements.
        Assert.Equal(4, Tree("Grid", new[] { "TYPE,Grid,ARRAY,INT,0..1,0..2" }, 4).Length);
    }

    [Theory]
    [InlineData(900, 270)]
    [InlineData(300, 150)]
    public void AddressColumnsShareTheWidth(int width, int size)
    {
        object address = Host.Field<object>(m_Main, "_TagAddress");
        ListView tree = Host.Field<ListView>(address, "TreeListViewObj");
        // Undocking lets the width be set directly. At 900 the columns get 270, 270 and 300; at
        // 300 they get 150, 150 and 180, which is wider than the view.
        tree.Dock = DockStyle.None;
        tree.Width = width;
        Host.Call(address, "InitializeTreeListView");
        Assert.Equal(new[] { "Tag / element", "Type", "Address" }, tree.Columns.Cast<ColumnHeader>().Select(column => column.Text));
        Assert.Equal(new[] { size, size, size + 30 }, tree.Columns.Cast<ColumnHeader>().Select(column => column.Width));
    }

    /// <summary>Fills the new array type dialog and presses OK; the code the type got.</summary>
    uint NewArrayType(string name, params decimal[] bounds)
    {
        uint code = 0;
        Dialogs.Answer(() => Host.Call(m_Main, "ShowNewArrayType"), dialog =>
        {
            object edit = dialog.Controls.OfType<EditDataTypeControl>().Single();
            object array = Host.Field<object>(edit, "_ArrayControl");
            DataGridView grid = Host.Field<DataGridView>(array, "dgvArrayScale");
            Host.Field<TextBox>(edit, "_NameTxt").Text = name;
            Host.Field<ComboBox>(edit, "_BaseTypeList").SelectedItem = "INT";
            for (int i = 0; i < bounds.Length; i += 2)
            {
                Assert.True((bool)Host.Call(array, "AddDimension"));
                grid.Rows[i / 2].SetValues(bounds[i], bounds[i + 1]);
            }
            Host.Field<Button>(dialog, "_OKBtn").PerformClick();
            code = m_Messages.Count == 0 ? 0 : uint.Parse(m_Messages.Last().Split(' ').Last());
            // Setting Cancel closes a dialog that was refused, so the call blocked in
            // ShowNewArrayType returns.
            if (code != 0) dialog.DialogResult = DialogResult.Cancel;
        });
        return code;
    }

    [Fact]
    public void ArrayGridTakesThreeDimensionsOverTheInt32Range()
    {
        // The first pair spans the whole Int32 range.
        Assert.Equal(0u, NewArrayType("Temps", -2147483648m, 2147483647m, 0, 1, -3, -1));
        ArrayInfo array = (ArrayInfo)m_File.GetDataType("Temps").SubInfo;
        Assert.Equal(new long[] { -2147483648, 2147483647, 0, 1, -3, -1 }, array.DimensionList.Cast<ArrayInfo.DimensionInfo>().SelectMany(dinfo => new[] { dinfo.LowerBound, dinfo.UpperBound }));
        Dialogs.Answer(() => Host.Call(m_Main, "ShowNewArrayType"), dialog =>
        {
            object array3 = Host.Field<object>(dialog.Controls.OfType<EditDataTypeControl>().Single(), "_ArrayControl");
            // Three dimensions are accepted and a fourth is refused. The grid clamps typed bounds
            // to Int32, so 3000000000 becomes 2147483647.
            Assert.Equal(new[] { true, true, true, false }, Enumerable.Range(0, 4).Select(i => (bool)Host.Call(array3, "AddDimension")));
            DataGridViewCell cell = Host.Field<DataGridView>(array3, "dgvArrayScale").Rows[0].Cells[1];
            Assert.Equal(2147483647m, cell.ParseFormattedValue("3000000000", cell.InheritedStyle, null, null));
            Assert.Equal(-2147483648m, cell.ParseFormattedValue("-2147483648", cell.InheritedStyle, null, null));
            dialog.DialogResult = DialogResult.Cancel;
        });
        Assert.Contains("Temps", Host.Field<ComboBox>(Host.Field<object>(m_Main, "_EditTag"), "_DataTypeList").Items.Cast<string>());
    }

    [Fact]
    public void ArrayTypeWithoutDimensionsIsRefused()
    {
        // No dimensions gives 25, the same code as four dimensions in DataTypeCheck, and no type
        // is added.
        Assert.Equal(25u, NewArrayType("None"));
        Assert.Null(m_File.GetDataType("None"));
    }
}
