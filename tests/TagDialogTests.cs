using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.TagData;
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
        TagDataTests.Load(m_File, "TAG,Pump,INT,feed pump", "TAG,Valve,BOOL,", "TAG,Pipe,TIMER,pipe timer");
        m_Form.Initialize(data);
        m_Form.Show();
        m_Main = Host.Field<object>(m_Form, "_TagMainInfo");
    }

    public void Dispose() { m_Form.Dispose(); }

    ListView TagView { get { return Host.Field<ListView>(Host.Field<object>(m_Main, "_TagList"), "_TagView"); } }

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
        Host.Call(m_Main, "ShowEditTag", new object[] { null });
        object edit = Host.Field<object>(m_Main, "_EditTag");
        Assert.Equal("", Host.Field<TextBox>(edit, "_CommentTxt").Text);
        Host.Field<TextBox>(edit, "_TagNameTxt").Text = "D100";
        Host.Field<ComboBox>(edit, "_DataTypeList").SelectedItem = "INT";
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
}
