/*
 * Tests MachineLANControl against its key/value store m_api. DoDataExchange(false) loads the store
 * into the designer controls. DoDataExchange(true) checks the controls and writes them back, and
 * the tests expect 0 on success and 0xffff on refusal. Controls are reached by field name through
 * Host.Field, and every message the control shows is collected in m_Messages.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.Drivers.OBVEVEL;
using Xunit;

public class SettingsTests
{
    /// <summary>
    /// Every key the control reads or writes sits under this prefix; for example, "portno" is
    /// stored at "[node],portno".
    /// </summary>
    const string Node = "[node],";
    readonly List<string> m_Messages = new List<string>();

    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts with an empty message list,
    /// although the hook itself is global.
    /// </summary>
    public SettingsTests() { MessageHook.Show = m_Messages.Add; }

    /// <summary>The control as the host opens it over a store holding key=value pairs.</summary>
    static MachineLANControl Open(params string[] pairs)
    {
        MachineLANControl control = new MachineLANControl();
        // Each pair is split at '=', so "portno=5010" puts "5010" at "[node],portno". Loading
        // afterwards mirrors the host opening the control.
        foreach (string pair in pairs) control.m_api[Node + pair.Split('=')[0]] = pair.Split('=')[1];
        control.DoDataExchange(false);
        return control;
    }

    static T Get<T>(MachineLANControl control, string name) { return Host.Field<T>(control, name); }

    /// <summary>
    /// Series 1 offers three data codes and series 0 offers two. Index 2 drops to 1 when only two
    /// codes exist, and it stays 1 after switching back.
    /// </summary>
    [Fact]
    public void SeriesChangeRebuildsDataCodes()
    {
        MachineLANControl control = new MachineLANControl();
        ComboBox codes = Get<ComboBox>(control, "cbxComDataCode");
        ComboBox series = Get<ComboBox>(control, "cbPlcSeries");
        series.SelectedIndex = 1;
        Assert.Equal(new object[] { "Binary code", "ASCII code", "Binary code, 4E frame" }, new object[] { codes.Items[0], codes.Items[1], codes.Items[2] });
        codes.SelectedIndex = 2;
        series.SelectedIndex = 0;
        Assert.Equal(2, codes.Items.Count);
        Assert.Equal(1, codes.SelectedIndex);
        series.SelectedIndex = 1;
        Assert.Equal(3, codes.Items.Count);
        Assert.Equal(1, codes.SelectedIndex);
    }

    [Fact]
    public void LoadShowsStoredValuesWithoutLabelsTab()
    {
        // comdatacode=2 can only stick because model=1 selects the series that offers a third
        // code.
        MachineLANControl control = Open("model=1", "ipaddress=192.0.2.7", "portno=5010", "networkno=3", "plcno=125",
            "reqiono=1023", "reqstationno=7", "comdatacode=2", "passenable=1", "password=abc123");
        Assert.Equal(1, Get<ComboBox>(control, "cbPlcSeries").SelectedIndex);
        Assert.Equal("192.0.2.7", Get<IPControl>(control, "ipControl").Text);
        Assert.Equal(new decimal[] { 5010, 3, 125, 1023, 7 }, new[] { "udDestPortNo", "udNetworkNo", "udPlcNo", "udReqIONo", "udReqStationNo" }.Select(name => Get<NumericUpDown>(control, name).Value));
        Assert.Equal(2, Get<ComboBox>(control, "cbxComDataCode").SelectedIndex);
        Assert.True(Get<CheckBox>(control, "chEnablePassword").Checked);
        Assert.Equal("abc123", Get<TextBox>(control, "tbPassword").Text);
        TabControl tabs = Get<TabControl>(control, "tabControlMachineLANControl");
        // The labels page is removed from the tab control once values are loaded.
        Assert.DoesNotContain(Get<TabPage>(control, "tpLabels"), tabs.TabPages.Cast<TabPage>());
    }

    /// <summary>
    /// MonitorTimer is derived from the model: "16" for model 0 and "0" for model 1. Keys missing
    /// from the store are saved with defaults, for example plcno "255" and ipaddress "".
    /// </summary>
    [Theory]
    [InlineData("0", "16")]
    [InlineData("1", "0")]
    public void SaveWritesEveryKey(string model, string monitorTimer)
    {
        MachineLANControl control = Open("model=" + model, "portno=6000", "comdatacode=1", "passenable=1", "password=secret!");
        Assert.Equal(0u, control.DoDataExchange(true));
        Assert.Equal(monitorTimer, control.m_api[Node + "MonitorTimer"]);
        Assert.Equal(new[] { model, "", "6000", "0", "255", "0", "0", "1", "1", "secret!" },
            new[] { "model", "ipaddress", "portno", "networkno", "plcno", "reqiono", "reqstationno", "comdatacode", "passenable", "password" }.Select(key => control.m_api[Node + key]));
    }

    /// <summary>
    /// The cases mark the edges of the allowed sets: network 240 is refused and 254 passes; PLC 121
    /// is refused while 125 and 255 pass; request I/O 512 is refused and 1023 passes.
    /// </summary>
    [Theory]
    [InlineData("udNetworkNo", 240, true)]
    [InlineData("udNetworkNo", 254, false)]
    [InlineData("udPlcNo", 121, true)]
    [InlineData("udPlcNo", 125, false)]
    [InlineData("udPlcNo", 255, false)]
    [InlineData("udReqIONo", 512, true)]
    [InlineData("udReqIONo", 1023, false)]
    public void SaveRefusesReservedNumbers(string spinner, int value, bool refused)
    {
        MachineLANControl control = Open();
        Get<NumericUpDown>(control, spinner).Value = value;
        Assert.Equal(refused ? 0xffffu : 0u, control.DoDataExchange(true));
        // Open() leaves reqstationno unset, so a null after saving shows that a refused save wrote
        // nothing.
        Assert.Equal(refused, control.m_api[Node + "reqstationno"] == null);
    }

    /// <summary>
    /// A five-character password is refused, and so is a 33-character one and one with a non-ASCII
    /// letter, while the 31-character symbol string passes. A refusal also brings the password tab
    /// to the front.
    /// </summary>
    [Theory]
    [InlineData("abc12", true)]
    [InlineData("abcdefghijklmnopqrstuvwxyz1234567", true)]
    [InlineData("abc\u00e9123", true)]
    [InlineData("!#$%&'*+,./:;<=>?@{}_|~\"()\\^[]-", false)]
    public void SaveChecksAnEnabledPassword(string password, bool refused)
    {
        MachineLANControl control = Open("passenable=1");
        Get<TextBox>(control, "tbPassword").Text = password;
        Assert.Equal(refused ? 0xffffu : 0u, control.DoDataExchange(true));
        Assert.Equal(refused ? null : password, control.m_api[Node + "password"]);
        Assert.Equal(refused, Get<TabControl>(control, "tabControlMachineLANControl").SelectedTab == Get<TabPage>(control, "tpRemotePassword"));
    }

    [Fact]
    public void DisabledPasswordIsNotChecked()
    {
        // "x" would be refused if checked, so a successful save shows that a disabled password
        // skips the check.
        MachineLANControl control = Open("passenable=0", "password=x");
        Assert.Equal(0u, control.DoDataExchange(true));
        Assert.Equal("0", control.m_api[Node + "passenable"]);
    }

    [Fact]
    public void SummaryModeLeavesThePasswordAlone()
    {
        // The "0" for reqstationno proves the save ran, while the password key keeps its stored
        // value instead of the text box.
        MachineLANControl control = Open("password=keepme");
        control.m_IsSummary = true;
        Get<TextBox>(control, "tbPassword").Text = "changed";
        Assert.Equal(0u, control.DoDataExchange(true));
        Assert.Equal("keepme", control.m_api[Node + "password"]);
        Assert.Equal("0", control.m_api[Node + "reqstationno"]);
        // An enabled password is not loaded in summary mode, so it is not checked either.
        control = new MachineLANControl { m_IsSummary = true };
        control.m_api[Node + "passenable"] = "1";
        control.DoDataExchange(false);
        Assert.Equal(0u, control.DoDataExchange(true));
    }

    /// <summary>
    /// Each case types a value outside the allowed set. The single message must list that set, and
    /// the spinner falls back to the stored 5 in both value and text.
    /// </summary>
    [Theory]
    [InlineData("udPlcNo", "200", "0 to 120, 125, 126, 255")]
    [InlineData("udNetworkNo", "245", "0 to 239, 254")]
    [InlineData("udReqIONo", "600", "0 to 511, 1023")]
    public void LeavingASpinnerOutOfRangeRestoresTheStoredValue(string spinner, string typed, string ranges)
    {
        MachineLANControl control = Open("plcno=5", "networkno=5", "reqiono=5");
        NumericUpDown spin = Get<NumericUpDown>(control, spinner);
        spin.Text = typed;
        Assert.False(control.EventLeaveSpin(spin));
        Assert.Contains(ranges, Assert.Single(m_Messages));
        Assert.Equal(5, spin.Value);
        Assert.Equal("5", spin.Text);
    }

    [Fact]
    public void LeavingASpinnerInRangeKeepsTheValue()
    {
        MachineLANControl control = Open("plcno=5");
        NumericUpDown spin = Get<NumericUpDown>(control, "udPlcNo");
        // 126 is one of the isolated allowed PLC numbers, so it is kept without a message.
        spin.Text = "126";
        Assert.True(control.EventLeaveSpin(spin));
        Assert.Empty(m_Messages);
        Assert.Equal("126", spin.Text);
    }

    /// <summary>
    /// Pressing the button resets the controls and also writes defaults straight into the store,
    /// with no DoDataExchange(true) call.
    /// </summary>
    [Fact]
    public void DefaultButtonRestoresDefaults()
    {
        MachineLANControl control = Open("model=1", "ipaddress=192.0.2.7", "portno=5010", "plcno=3", "comdatacode=2", "passenable=1", "password=abc123");
        Get<Button>(control, "bnDefault").PerformClick();
        Assert.Equal(0, Get<ComboBox>(control, "cbPlcSeries").SelectedIndex);
        Assert.Equal(0, Get<ComboBox>(control, "cbxComDataCode").SelectedIndex);
        Assert.Equal("", Get<IPControl>(control, "ipControl").Text);
        Assert.Equal(1025, Get<NumericUpDown>(control, "udDestPortNo").Value);
        Assert.Equal(255, Get<NumericUpDown>(control, "udPlcNo").Value);
        Assert.False(Get<CheckBox>(control, "chEnablePassword").Checked);
        Assert.Equal("", Get<TextBox>(control, "tbPassword").Text);
        Assert.Equal("1025", control.m_api[Node + "portno"]);
        Assert.Equal("0", control.m_api[Node + "model"]);
    }

    [Fact]
    public void PasswordBoxFollowsItsCheckbox()
    {
        // With an empty store the password is off, so its box starts disabled.
        MachineLANControl control = Open();
        CheckBox check = Get<CheckBox>(control, "chEnablePassword");
        TextBox password = Get<TextBox>(control, "tbPassword");
        Assert.False(password.Enabled);
        check.Checked = true;
        Assert.True(password.Enabled);
        check.Checked = false;
        Assert.False(password.Enabled);
    }
}
