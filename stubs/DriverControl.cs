// Stand-in for the host editor: the driver settings control base class, its settings store,
// the IP address box, the driver runtime interface and the host's shared definitions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BradeVel.BaseClasses.EditDriver
{
    /// <summary>Status codes; the driver returns its own numbers beside these.</summary>
    public class UPIError
    {
        public const uint NO_ERROR = 0;
        public const uint ERR_INVALID_NAME = 1;
        public const uint ERR_DUPLICATE_NAME = 2;
        public const uint ERR_UNKNOWN_TYPE = 3;
        public const uint ERR_RANGE = 4;
        public const uint ERR_STRING_SIZE = 5;
        public const uint ERR_FORMAT = 6;
        public const uint ERR_INVALID_DEVICE = 7;
    }

    /// <summary>Host definitions.</summary>
    public class Def
    {
        /// <summary>Basic data types, in the order of their sizes in TagFile.</summary>
        public enum TypeID : uint
        {
            ID_UNKNOWN, ID_BOOL, ID_BOOL1, ID_BOOL8, ID_BYTE, ID_WORD, ID_DWORD, ID_LWORD,
            ID_SINT, ID_INT, ID_DINT, ID_LINT, ID_USINT, ID_UINT, ID_UDINT, ID_ULINT,
            ID_REAL, ID_LREAL, ID_TIME, ID_LTIME, ID_DATE, ID_TIME_OF_DAY, ID_DATE_AND_TIME,
        }
    }

    /// <summary>The driver runtime's device parser.</summary>
    public interface IDriverAPIs
    {
        uint StringToDeviceItem(ushort Model, string DeviceName, ref byte[] DeviceInfo, bool BitDevice);
    }

    /// <summary>Where the host shows a message; a test replaces it so that nothing blocks.</summary>
    public static class MessageHook
    {
        public static Action<string> Show = message => MessageBox.Show(message);
    }

    /// <summary>The settings of one node, keyed as the driver keys them.</summary>
    public class DriverSettings
    {
        private readonly Dictionary<string, string> m_Values = new Dictionary<string, string>();

        public string this[string key]
        {
            get { string value; return m_Values.TryGetValue(key, out value) ? value : null; }
            set { m_Values[key] = value; }
        }

        /// <summary>Reads key=value lines; a missing file means defaults.</summary>
        public void Load(string FileName)
        {
            if (!File.Exists(FileName)) return;
            foreach (string line in File.ReadAllLines(FileName))
            {
                int pos = line.IndexOf('=');
                if (pos > 0) m_Values[line.Substring(0, pos)] = line.Substring(pos + 1);
            }
        }

        public void Save(string FileName)
        {
            File.WriteAllLines(FileName, m_Values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    /// <summary>The IP address box.</summary>
    public class IPControl : TextBox
    {
    }

    /// <summary>Base of a driver settings page: binds its controls to the settings store.</summary>
    public class DriverControl : UserControl
    {
        public DriverSettings m_api = new DriverSettings();
        /// <summary>Set by the host when several nodes are edited at once.</summary>
        public bool m_IsSummary;
        public string Group;
        public Hashtable m_TitleTbl = new Hashtable();
        /// <summary>The key each DDX_Text control is bound to.</summary>
        protected Hashtable m_Event = new Hashtable();
        /// <summary>Puts a bound control back to its default; true stores it too.</summary>
        private readonly Dictionary<Control, Action<bool>> m_Defaults = new Dictionary<Control, Action<bool>>();

        public event EventHandler Closed;

        public virtual uint DoDataExchange(bool bSave) { return UPIError.NO_ERROR; }

        public virtual bool EventLeaveSpin(object sender) { return true; }

        protected void PerformClosed(object sender, EventArgs e)
        {
            if (Closed != null) Closed(sender, e);
        }

        protected string GetRangeFormat() { return "Enter a value from {0} to {1}"; }

        protected void ShowRangeError(string message) { MessageHook.Show(message); }

        protected void DDX_Text(bool bSave, Control ctl, string key)
        {
            NumericUpDown spin = ctl as NumericUpDown;
            if (!m_Defaults.ContainsKey(ctl))
            {
                string designer = ctl.Text;
                m_Defaults[ctl] = store => { SetText(ctl, designer); if (store) DDX_Text(true, ctl, key); };
                m_Event[ctl] = key;
                if (spin != null) spin.Leave += (s, e) => EventLeaveSpin(s);
            }
            if (bSave) m_api[key] = spin != null ? spin.Value.ToString() : ctl.Text;
            else if (m_api[key] == null) m_Defaults[ctl](false);
            else SetText(ctl, m_api[key]);
        }

        protected void DDX_Combo(bool bSave, ComboBox cb, string key, string[] values)
        {
            if (!m_Defaults.ContainsKey(cb))
                m_Defaults[cb] = store => { cb.SelectedIndex = cb.Items.Count > 0 ? 0 : -1; if (store) DDX_Combo(true, cb, key, values); };
            int index = Array.IndexOf(values, m_api[key]);
            if (bSave) { if (cb.SelectedIndex >= 0) m_api[key] = values[cb.SelectedIndex]; }
            else if (index < 0 || index >= cb.Items.Count) m_Defaults[cb](false);
            else cb.SelectedIndex = index;
        }

        protected void DDX_Check(bool bSave, CheckBox chk, string key)
        {
            if (!m_Defaults.ContainsKey(chk))
            {
                bool designer = chk.Checked;
                m_Defaults[chk] = store => { chk.Checked = designer; if (store) DDX_Check(true, chk, key); };
            }
            if (bSave) m_api[key] = chk.Checked ? "1" : "0";
            else if (m_api[key] == null) m_Defaults[chk](false);
            else chk.Checked = m_api[key] == "1";
        }

        /// <summary>Every bound control back to its default, stored too when bSave.</summary>
        protected void SetDefaultValue(bool bSave)
        {
            foreach (Action<bool> setDefault in m_Defaults.Values.ToArray()) setDefault(bSave);
        }

        private static void SetText(Control ctl, string text)
        {
            NumericUpDown spin = ctl as NumericUpDown;
            decimal value;
            if (spin != null && decimal.TryParse(text, out value))
            {
                spin.Value = Math.Max(spin.Minimum, Math.Min(spin.Maximum, value));
                spin.Text = spin.Value.ToString();
            }
            else ctl.Text = text;
        }
    }
}

namespace BradeVel.Drivers
{
    /// <summary>What the host knows of a loaded driver.</summary>
    public class DriverProperty
    {
        public uint DriverID;
        public BaseClasses.EditDriver.IDriverAPIs DriverAPIs;
    }
}
