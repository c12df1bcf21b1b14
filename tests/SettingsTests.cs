using System.Windows.Forms;
using BradeVel.Drivers.OBVEVEL;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void SeriesChangeRebuildsDataCodes()
    {
        MachineLANControl control = new MachineLANControl();
        ComboBox codes = Host.Field<ComboBox>(control, "cbxComDataCode");
        ComboBox series = Host.Field<ComboBox>(control, "cbPlcSeries");
        Assert.Equal(new object[] { "Binary code", "ASCII code", "Binary code, 4E frame" }, new object[] { codes.Items[0], codes.Items[1], codes.Items[2] });
        codes.SelectedIndex = 2;
        series.SelectedIndex = 0;
        Assert.Equal(2, codes.Items.Count);
        Assert.Equal(1, codes.SelectedIndex);
        series.SelectedIndex = 1;
        Assert.Equal(3, codes.Items.Count);
        Assert.Equal(1, codes.SelectedIndex);
    }
}
