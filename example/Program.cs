// The host's part: opens the driver's screens as the host editor does.
//   Example settings FILE   the driver settings dialog over a key=value settings file
//   Example tags FILE       the tag dialog over a tag file
using System;
using System.IO;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.Drivers;
using BradeVel.Drivers.OBVEVEL;
using BradeVel.Drivers.OBVEVEL.TagData;
using BradeVel.Drivers.OBVEVEL.TagData.Form;

static class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        if (args.Length != 2 || (args[0] != "settings" && args[0] != "tags"))
        {
            Console.Error.WriteLine("usage: Example settings|tags FILE");
            return 2;
        }
        Application.EnableVisualStyles();
        if (args[0] == "settings") Settings(args[1]);
        else Tags(args[1]);
        return 0;
    }

    /// <summary>The settings dialog: OK stores the file only when the driver accepts the values.</summary>
    static void Settings(string file)
    {
        MachineLANControl control = new MachineLANControl();
        control.m_api.Load(file);
        control.DoDataExchange(false);
        using (HostDialog form = new HostDialog { Text = "Driver settings" })
        {
            form.AddFill(control);
            form.FormClosing += (s, e) =>
            {
                if (form.DialogResult != DialogResult.OK) return;
                e.Cancel = control.DoDataExchange(true) != UPIError.NO_ERROR;
                if (!e.Cancel) control.m_api.Save(file);
            };
            form.ShowDialog();
        }
    }

    /// <summary>The tag dialog over the file; OK saves it.</summary>
    static void Tags(string file)
    {
        OBVEVEL_DriverTagData data = new OBVEVEL_DriverTagData(0, false, new DriverProperty { DriverID = 1, DriverAPIs = new DriverRuntimeAPIs() });
        if (File.Exists(file))
            foreach (string refused in data.TagFile.Load(file)) Console.WriteLine(file + ": refused " + refused);
        using (OBVEVEL_TagMainInfoForm form = new OBVEVEL_TagMainInfoForm())
        {
            form.Initialize(data);
            if (form.ShowDialog() == DialogResult.OK) data.TagFile.Save(file);
        }
    }
}
