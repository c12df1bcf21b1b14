/*
 * Provides a WinForms settings panel for a LAN-connected PLC node, covering series, IP address,
 * port, network, PLC and request numbers, communication data code and remote password.
 * DoDataExchange moves these values between the controls and "[node],..." settings keys through
 * the DriverControl DDX helpers. On save it can stop early with 0xffff, and any fields exchanged
 * before that point stay written. The data-code list depends on the selected series, and both the
 * constructor and the series change handler rebuild it. EventLeaveSpin and CheckRange check three
 * spin boxes when focus leaves them and reload the stored value if the check fails.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using System.Collections.Generic;

namespace BradeVel.Drivers.OBVEVEL
{
    /// <summary>
    /// Summary description for MachineLANControl.
    /// </summary>
    public class MachineLANControl : DriverControl
    {
        public System.Windows.Forms.Button bnDefault;
        private System.Windows.Forms.Label lbDestPortNo;
        private System.Windows.Forms.NumericUpDown udDestPortNo;
        private System.Windows.Forms.Label lbDestIpAddress;
        private IPControl ipControl;
        private System.Windows.Forms.TabControl tabControlMachineLANControl;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabPage tpBasic;
        private System.Windows.Forms.TabPage tpOtherStation;
        private Label lbReqDestMod;
        private NumericUpDown udReqStationNo;
        private Label lbReqStationNo;
        private NumericUpDown udReqIONo;
        private Label lbReqIONo;
        private NumericUpDown udNetworkNo;
        private Label lblNetworkNo;
        private NumericUpDown udPlcNo;
        private Label lbPlcNo;
        private Label lbChangeSeriesWarning;
        private ComboBox cbPlcSeries;
        private Label lbSeries;
        private TabPage tpRemotePassword;
        private TextBox tbPassword;
        private CheckBox chEnablePassword;
        private TextBox tbWarning;
        private TextBox tModel = new TextBox();
        private TabPage tpLabels;
        private Label lbComDataCodelabel;
        private ComboBox cbxComDataCode;

        #region Administrator defined private class/structure
        /// <summary>
        /// These values are compared with cbPlcSeries.SelectedIndex, so they must follow the order
        /// of the items in that combo.
        /// </summary>
        private enum OBVEVEL_PLC_SERIES
        {
            OBVEVEL_SERIES_iQR = 0,
            OBVEVEL_SERIES_iQF = 1,
            OBVEVEL_SERIES_UNKNOWN = 2,
        }
        #endregion

        #region Administrator definition of constant
        /// <summary>
        /// Each field accepts its MIN..MAX range plus the extra listed values. For PLC numbers that
        /// is 0-120, 125, 126 and 255. For network numbers it is 0-239 and 254. For request I/O
        /// numbers it is 0-511 and 1023. CheckRange and the save checks in DoDataExchange both rely
        /// on these sets.
        /// </summary>
        private static readonly decimal PLCNO_SPIN_RANGE_MIN = 0;
        private static readonly decimal PLCNO_SPIN_RANGE_MAX = 120;
        private static readonly decimal PLCNO_SPIN_RANGE_REMOTE_MASTER = 125;
        private static readonly decimal PLCNO_SPIN_RANGE_PRESENTLY_MASTER = 126;
        private static readonly decimal PLCNO_SPIN_RANGE_EXCEPT = 255;
        private static readonly decimal NETWORK_SPIN_RANGE_MIN = 0;
        private static readonly decimal NETWORK_SPIN_RANGE_MAX = 239;
        private static readonly decimal NETWORK_SPIN_RANGE_EXCEPT = 254;
        private static readonly decimal REQIO_SPIN_RANGE_MIN = 0;
        private static readonly decimal REQIO_SPIN_RANGE_MAX = 511;
        private static readonly decimal REQIO_SPIN_RANGE_EXCEPT = 1023;
        #endregion
        #region Administrator constructor/destructor
        public MachineLANControl()
        {
            // In addition, any initialized is done after the call of InitializeComponent ()
            InitializeComponent();

            // other
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MachineLANControl));
            // The label text is loaded again from the plain ResourceManager so it matches the item
            // strings loaded the same way below.
            lbComDataCodelabel.Text = resources.GetString("lbComDataCodelabel.Text");
            // The designer adds two items and the series handler can leave three. Removing index 2
            // if present, then 1, then 0, leaves the list empty before it is rebuilt.
            if (cbxComDataCode.Items.Count > 2)
            {
                cbxComDataCode.Items.RemoveAt(2);
            }
            cbxComDataCode.Items.RemoveAt(1);
            cbxComDataCode.Items.RemoveAt(0);
            cbxComDataCode.Items.Add(resources.GetString("cbxComDataCode.Items"));
            // The iQ-F series gets two extra codes and any other index, or none, gets one. This
            // matches the series change handler below.
            if (cbPlcSeries.SelectedIndex != (int)OBVEVEL_PLC_SERIES.OBVEVEL_SERIES_iQF)
            {
                cbxComDataCode.Items.Add(resources.GetString("cbxComDataCode.Items1"));
            }
            else
            {
                cbxComDataCode.Items.Add(resources.GetString("cbxComDataCode.Items2"));
                cbxComDataCode.Items.Add(resources.GetString("cbxComDataCode.Items3"));
            }
            // Index 0 is the base code and exists for every series, so this selection always
            // succeeds.
            cbxComDataCode.SelectedIndex = 0;

            Group = "guimachinelan";

            // Installation of help message (using a validation error message and basics of)
            m_TitleTbl[String.Format("[node],{0}", "model")] = lbSeries.Text;
            m_TitleTbl[String.Format("[node],{0}", "ipaddress")] = lbDestIpAddress.Text;
            m_TitleTbl[String.Format("[node],{0}", "portno")] = lbDestPortNo.Text;
            m_TitleTbl[String.Format("[node],{0}", "networkno")] = lblNetworkNo.Text;
            m_TitleTbl[String.Format("[node],{0}", "plcno")] = lbPlcNo.Text;
            m_TitleTbl[String.Format("[node],{0}", "reqiono")] = lbReqDestMod.Text + lbReqIONo.Text;
            m_TitleTbl[String.Format("[node],{0}", "reqstationno")] = lbReqDestMod.Text + lbReqStationNo.Text;
            m_TitleTbl[String.Format("[node],{0}", "passenable")] = chEnablePassword.Text;
            m_TitleTbl[String.Format("[node],{0}", "comdatacode")] = lbComDataCodelabel.Text;

            // Control ready
            this.ActiveControl = ipControl;

            // The Labels tab is not used, so it is removed.
            if (tabControlMachineLANControl.TabPages.Contains (tpLabels)) {
               tabControlMachineLANControl.TabPages.Remove (tpLabels);
            }
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );

            // PerformClosed runs after base disposal on every call, whether or not disposing is
            // true.
            PerformClosed(this,new EventArgs());
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MachineLANControl));
            this.bnDefault = new System.Windows.Forms.Button();
            this.udDestPortNo = new System.Windows.Forms.NumericUpDown();
            this.lbDestPortNo = new System.Windows.Forms.Label();
            this.lbDestIpAddress = new System.Windows.Forms.Label();
            this.ipControl = new BradeVel.BaseClasses.EditDriver.IPControl();
            this.tabControlMachineLANControl = new System.Windows.Forms.TabControl();
            this.tpBasic = new System.Windows.Forms.TabPage();
            this.lbComDataCodelabel = new System.Windows.Forms.Label();
            this.cbxComDataCode = new System.Windows.Forms.ComboBox();
            this.lbChangeSeriesWarning = new System.Windows.Forms.Label();
            this.cbPlcSeries = new System.Windows.Forms.ComboBox();
            this.lbSeries = new System.Windows.Forms.Label();
            this.tpOtherStation = new System.Windows.Forms.TabPage();
            this.lbReqDestMod = new System.Windows.Forms.Label();
            this.lbReqStationNo = new System.Windows.Forms.Label();
            this.udReqIONo = new System.Windows.Forms.NumericUpDown();
            this.udReqStationNo = new System.Windows.Forms.NumericUpDown();
            this.udNetworkNo = new System.Windows.Forms.NumericUpDown();
            this.udPlcNo = new System.Windows.Forms.NumericUpDown();
            this.lbReqIONo = new System.Windows.Forms.Label();
            this.lblNetworkNo = new System.Windows.Forms.Label();
            this.lbPlcNo = new System.Windows.Forms.Label();
            this.tpRemotePassword = new System.Windows.Forms.TabPage();
            this.tbWarning = new System.Windows.Forms.TextBox();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.chEnablePassword = new System.Windows.Forms.CheckBox();
            this.tpLabels = new System.Windows.Forms.TabPage();
            ((System.ComponentModel.ISupportInitialize)(this.udDestPortNo)).BeginInit();
            this.tabControlMachineLANControl.SuspendLayout();
            this.tpBasic.SuspendLayout();
            this.tpOtherStation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udReqIONo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udReqStationNo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udNetworkNo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udPlcNo)).BeginInit();
            this.tpRemotePassword.SuspendLayout();
            this.tpLabels.SuspendLayout();
            this.SuspendLayout();
            // 
            // bnDefault
            // 
            resources.ApplyResources(this.bnDefault, "bnDefault");
            this.bnDefault.Name = "bnDefault";
            this.bnDefault.Click += new System.EventHandler(this.bnDefault_Click);
            // 
            // udDestPortNo
            // 
            resources.ApplyResources(this.udDestPortNo, "udDestPortNo");
            this.udDestPortNo.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udDestPortNo.Minimum = new decimal(new int[] {
            1025,
            0,
            0,
            0});
            this.udDestPortNo.Name = "udDestPortNo";
            this.udDestPortNo.Value = new decimal(new int[] {
            1025,
            0,
            0,
            0});
            // 
            // lbDestPortNo
            // 
            resources.ApplyResources(this.lbDestPortNo, "lbDestPortNo");
            this.lbDestPortNo.Name = "lbDestPortNo";
            // 
            // lbDestIpAddress
            // 
            resources.ApplyResources(this.lbDestIpAddress, "lbDestIpAddress");
            this.lbDestIpAddress.Name = "lbDestIpAddress";
            // 
            // ipControl
            // 
            resources.ApplyResources(this.ipControl, "ipControl");
            this.ipControl.Name = "ipControl";
            // 
            // tabControlMachineLANControl
            // 
            this.tabControlMachineLANControl.Controls.Add(this.tpBasic);
            this.tabControlMachineLANControl.Controls.Add(this.tpOtherStation);
            this.tabControlMachineLANControl.Controls.Add(this.tpRemotePassword);
            this.tabControlMachineLANControl.Controls.Add(this.tpLabels);
            resources.ApplyResources(this.tabControlMachineLANControl, "tabControlMachineLANControl");
            this.tabControlMachineLANControl.Name = "tabControlMachineLANControl";
            this.tabControlMachineLANControl.SelectedIndex = 0;
            // 
            // tpBasic
            // 
            this.tpBasic.Controls.Add(this.lbComDataCodelabel);
            this.tpBasic.Controls.Add(this.cbxComDataCode);
            this.tpBasic.Controls.Add(this.lbChangeSeriesWarning);
            this.tpBasic.Controls.Add(this.cbPlcSeries);
            this.tpBasic.Controls.Add(this.lbSeries);
            this.tpBasic.Controls.Add(this.ipControl);
            this.tpBasic.Controls.Add(this.lbDestIpAddress);
            this.tpBasic.Controls.Add(this.lbDestPortNo);
            this.tpBasic.Controls.Add(this.udDestPortNo);
            resources.ApplyResources(this.tpBasic, "tpBasic");
            this.tpBasic.Name = "tpBasic";
            // 
            // lbComDataCodelabel
            // 
            resources.ApplyResources(this.lbComDataCodelabel, "lbComDataCodelabel");
            this.lbComDataCodelabel.Name = "lbComDataCodelabel";
            // 
            // cbxComDataCode
            // 
            this.cbxComDataCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxComDataCode.FormattingEnabled = true;
            this.cbxComDataCode.Items.AddRange(new object[] {
            resources.GetString("cbxComDataCode.Items"),
            resources.GetString("cbxComDataCode.Items1")});
            resources.ApplyResources(this.cbxComDataCode, "cbxComDataCode");
            this.cbxComDataCode.Name = "cbxComDataCode";
            // 
            // lbChangeSeriesWarning
            // 
            resources.ApplyResources(this.lbChangeSeriesWarning, "lbChangeSeriesWarning");
            this.lbChangeSeriesWarning.Name = "lbChangeSeriesWarning";
            // 
            // cbPlcSeries
            // 
            this.cbPlcSeries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbPlcSeries, "cbPlcSeries");
            this.cbPlcSeries.Items.AddRange(new object[] {
            resources.GetString("cbPlcSeries.Items"),
            resources.GetString("cbPlcSeries.Items1")});
            this.cbPlcSeries.Name = "cbPlcSeries";
            this.cbPlcSeries.SelectedValueChanged += new System.EventHandler(this.cbPlcSeries_SelectedValueChanged);
            // 
            // lbSeries
            // 
            resources.ApplyResources(this.lbSeries, "lbSeries");
            this.lbSeries.Name = "lbSeries";
            // 
            // tpOtherStation
            // 
            this.tpOtherStation.Controls.Add(this.lbReqDestMod);
            this.tpOtherStation.Controls.Add(this.lbReqStationNo);
            this.tpOtherStation.Controls.Add(this.udReqIONo);
            this.tpOtherStation.Controls.Add(this.udReqStationNo);
            this.tpOtherStation.Controls.Add(this.udNetworkNo);
            this.tpOtherStation.Controls.Add(this.udPlcNo);
            this.tpOtherStation.Controls.Add(this.lbReqIONo);
            this.tpOtherStation.Controls.Add(this.lblNetworkNo);
            this.tpOtherStation.Controls.Add(this.lbPlcNo);
            resources.ApplyResources(this.tpOtherStation, "tpOtherStation");
            this.tpOtherStation.Name = "tpOtherStation";
            // 
            // lbReqDestMod
            // 
            resources.ApplyResources(this.lbReqDestMod, "lbReqDestMod");
            this.lbReqDestMod.Name = "lbReqDestMod";
            // 
            // lbReqStationNo
            // 
            resources.ApplyResources(this.lbReqStationNo, "lbReqStationNo");
            this.lbReqStationNo.Name = "lbReqStationNo";
            // 
            // udReqIONo
            // 
            resources.ApplyResources(this.udReqIONo, "udReqIONo");
            this.udReqIONo.Maximum = new decimal(new int[] {
            1023,
            0,
            0,
            0});
            this.udReqIONo.Name = "udReqIONo";
            // 
            // udReqStationNo
            // 
            resources.ApplyResources(this.udReqStationNo, "udReqStationNo");
            this.udReqStationNo.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.udReqStationNo.Name = "udReqStationNo";
            // 
            // udNetworkNo
            // 
            resources.ApplyResources(this.udNetworkNo, "udNetworkNo");
            this.udNetworkNo.Maximum = new decimal(new int[] {
            254,
            0,
            0,
            0});
            this.udNetworkNo.Name = "udNetworkNo";
            // 
            // udPlcNo
            // 
            resources.ApplyResources(this.udPlcNo, "udPlcNo");
            this.udPlcNo.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.udPlcNo.Name = "udPlcNo";
            this.udPlcNo.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            // 
            // lbReqIONo
            // 
            resources.ApplyResources(this.lbReqIONo, "lbReqIONo");
            this.lbReqIONo.Name = "lbReqIONo";
            // 
            // lblNetworkNo
            // 
            resources.ApplyResources(this.lblNetworkNo, "lblNetworkNo");
            this.lblNetworkNo.Name = "lblNetworkNo";
            // 
            // lbPlcNo
            // 
            resources.ApplyResources(this.lbPlcNo, "lbPlcNo");
            this.lbPlcNo.Name = "lbPlcNo";
            // 
            // tpRemotePassword
            // 
            this.tpRemotePassword.Controls.Add(this.tbWarning);
            this.tpRemotePassword.Controls.Add(this.tbPassword);
            this.tpRemotePassword.Controls.Add(this.chEnablePassword);
            resources.ApplyResources(this.tpRemotePassword, "tpRemotePassword");
            this.tpRemotePassword.Name = "tpRemotePassword";
            // 
            // tbWarning
            // 
            this.tbWarning.BackColor = System.Drawing.SystemColors.Control;
            this.tbWarning.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbWarning, "tbWarning");
            this.tbWarning.Name = "tbWarning";
            this.tbWarning.ReadOnly = true;
            this.tbWarning.TabStop = false;
            // 
            // tbPassword
            // 
            resources.ApplyResources(this.tbPassword, "tbPassword");
            this.tbPassword.Name = "tbPassword";
            // 
            // chEnablePassword
            // 
            resources.ApplyResources(this.chEnablePassword, "chEnablePassword");
            this.chEnablePassword.Name = "chEnablePassword";
            this.chEnablePassword.CheckedChanged += new System.EventHandler(this.chEnablePassword_CheckedChanged);
            // 
            // MachineLANControl
            // 
            this.Controls.Add(this.tabControlMachineLANControl);
            this.Controls.Add(this.bnDefault);
            this.Name = "MachineLANControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.udDestPortNo)).EndInit();
            this.tabControlMachineLANControl.ResumeLayout(false);
            this.tpBasic.ResumeLayout(false);
            this.tpOtherStation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.udReqIONo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udReqStationNo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udNetworkNo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udPlcNo)).EndInit();
            this.tpRemotePassword.ResumeLayout(false);
            this.tpRemotePassword.PerformLayout();
            this.tpLabels.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// When bSave is true, values go from the controls to the settings; when false, they are
        /// loaded into the controls. It returns 0 on success and 0xffff when a value is rejected.
        /// Because the checks sit between the exchanges, a rejection leaves the earlier fields
        /// already saved. For example, network number 245 returns after the IP address and port are
        /// written.
        /// </summary>
        public override uint DoDataExchange(bool bSave)
        {
            // When summarized, you make an enable always
            if (m_IsSummary) {
                // Summary mode makes every page visible, including tabs that would otherwise be
                // hidden.
                foreach (TabPage TmpPage in tabControlMachineLANControl.TabPages) {
                    TmpPage.Visible = true;
                }
            }

            // The combo index is stored as "0" or "1", which lines up with the enum values.
            DDX_Combo(bSave, cbPlcSeries, String.Format("[node],{0}", "model"),
                new string[] { "0", "1" });
            if( bSave ) {
               //For output of TAG parameter
               //Set the value of the MonitorTimer.
               ushort monitorTimer = 16;
               // The monitor timer is written straight to m_api and only on save: 16 by default, 0
               // for index 1. It is never loaded back into a control.
               if (cbPlcSeries.SelectedIndex == (int) OBVEVEL_PLC_SERIES.OBVEVEL_SERIES_iQF) {
                  monitorTimer = 0;
               }
               m_api[String.Format("[node],{0}", "MonitorTimer")] = monitorTimer.ToString();
            }
            DDX_Text(bSave, ipControl, String.Format("[node],{0}", "ipaddress"));
            DDX_Text(bSave, udDestPortNo, String.Format("[node],{0}", "portno"));
            // The spin maximum is 254, so only 240-253 can reach this rejection. The value 254
            // itself passes.
            if (bSave && NETWORK_SPIN_RANGE_MAX < udNetworkNo.Value && udNetworkNo.Value < NETWORK_SPIN_RANGE_EXCEPT) {
                return 0xffff;
            }
            DDX_Text(bSave, udNetworkNo, String.Format("[node],{0}", "networkno"));
            // The spin allows 0-255. This rejects 121-254 except 125 and 126, and Maximum (255)
            // passes. For example, 122 returns 0xffff while 126 is saved.
            if (bSave && PLCNO_SPIN_RANGE_MAX < udPlcNo.Value && udPlcNo.Value < udPlcNo.Maximum && udPlcNo.Value != PLCNO_SPIN_RANGE_REMOTE_MASTER && udPlcNo.Value != PLCNO_SPIN_RANGE_PRESENTLY_MASTER) {
                return 0xffff;
            }
            DDX_Text(bSave, udPlcNo, String.Format("[node],{0}", "plcno"));
            // This rejects 512-1022. The spin maximum of 1023 itself passes.
            if (bSave && REQIO_SPIN_RANGE_MAX < udReqIONo.Value && udReqIONo.Value < REQIO_SPIN_RANGE_EXCEPT) {
                return 0xffff;
            }
            DDX_Text(bSave, udReqIONo, String.Format("[node],{0}", "reqiono"));
            DDX_Text(bSave, udReqStationNo, String.Format("[node],{0}", "reqstationno"));
            // Three items appear only when the iQ-F codes were added, so the stored value can then
            // be "2".
            if (cbxComDataCode.Items.Count > 2) {
                DDX_Combo(bSave, cbxComDataCode, String.Format("[node],{0}", "comdatacode"),
                    new string[] { "0", "1", "2" });
            } else {
                DDX_Combo(bSave, cbxComDataCode, String.Format("[node],{0}", "comdatacode"),
                    new string[] { "0", "1" });
            }
            DDX_Check(bSave, chEnablePassword, String.Format("[node],{0}", "passenable"));
            // The password is checked only when enabled and exchanged, so not in summary mode. A
            // failure switches to the password tab and returns 0xffff, so nothing after this point
            // is written.
            if (bSave && chEnablePassword.Checked && !m_IsSummary) {
                if (!PasswordValidation()) {
                    // Move to the Remote Password Tab
                    tabControlMachineLANControl.SelectedTab = tpRemotePassword;
                    tbPassword.Focus();
                    return 0xffff;
                }
            }

            // skip when DDX for summary
            if (!m_IsSummary) {
                // Summary mode neither loads nor writes the password.
                DDX_Text(bSave, tbPassword, String.Format("[node],{0}", "password"));
            }

            return 0;
        }

        /// <summary>
        /// The length must be 6 to 32 characters inclusive, so "abc12" fails. Every character must
        /// also fall within the class of ASCII letters, digits, space and the listed punctuation. A
        /// single match of the negated class, such as a non-ASCII letter, fails the check.
        /// </summary>
        private bool PasswordValidation() {
            // Too short or too long
            if ( tbPassword.TextLength < 6 || tbPassword.TextLength > 32 ) {
                return false;
            }
            // Not a single-byte
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"[^0-9a-zA-Z !#$%&'*+,./:;<=>?@{}_{|}~""()\\\^\[\]-]");
            System.Text.RegularExpressions.MatchCollection mc = regex.Matches(tbPassword.Text);
            if ( mc.Count > 0 ) {
                return false;
            }

            return true;
        }

        public override bool EventLeaveSpin(object sender)
        {
            // Only the three spins that also have an m_Event entry are checked here, and every
            // other sender goes to the base class. Text that fails to parse is passed on as an
            // error rather than thrown.
            if ((sender == udPlcNo
                || sender == udNetworkNo
                || sender == udReqIONo)
                && m_Event[sender] != null) {

                bool bHaveError = false;
                Control spin = sender as Control;
                decimal newValue = 0;
                try {
                    newValue = Decimal.Parse(spin.Text);
                } catch {
                    bHaveError = true;
                }
                return CheckRange(spin, newValue, bHaveError);
            } else {
                return base.EventLeaveSpin (sender);
            }
        }

        /// <summary>
        /// This returns true when the value is accepted. It returns false for a rejected value or
        /// for a sender that is not one of the three spins, and a rejected value also shows a range
        /// message that lists the range followed by the extra values.
        /// </summary>
        private bool CheckRange(Control sender, decimal decVal, bool bAlreadyError)
        {
            string message = "";
            bool bIsValid = true;
            if ( sender == udPlcNo ) {
                // && binds tighter than ||, so the test reads: parse error, or (outside MIN..MAX
                // and not an extra value). For example, 125 is valid, 200 is not, and a parse
                // error always fails.
                if ( bAlreadyError
                   || (PLCNO_SPIN_RANGE_MIN > decVal || decVal > PLCNO_SPIN_RANGE_MAX)
                      && (decVal != PLCNO_SPIN_RANGE_EXCEPT && decVal != PLCNO_SPIN_RANGE_REMOTE_MASTER && decVal != PLCNO_SPIN_RANGE_PRESENTLY_MASTER)
                   ) {
                    bIsValid = false;
                    message = String.Format(GetRangeFormat(), PLCNO_SPIN_RANGE_MIN.ToString(), PLCNO_SPIN_RANGE_MAX.ToString())
                            + ", " + PLCNO_SPIN_RANGE_REMOTE_MASTER.ToString() + ", " + PLCNO_SPIN_RANGE_PRESENTLY_MASTER + ", " + PLCNO_SPIN_RANGE_EXCEPT.ToString();
                }
            } else if ( sender == udNetworkNo ) {
                if ( bAlreadyError
                    || (NETWORK_SPIN_RANGE_MIN > decVal || decVal > NETWORK_SPIN_RANGE_MAX) && decVal != NETWORK_SPIN_RANGE_EXCEPT ) {
                    bIsValid = false;
                    message = String.Format(GetRangeFormat(), NETWORK_SPIN_RANGE_MIN.ToString(), NETWORK_SPIN_RANGE_MAX.ToString()) + ", " + NETWORK_SPIN_RANGE_EXCEPT.ToString();
                }
            } else if ( sender == udReqIONo ) {
                if ( bAlreadyError
                    || (REQIO_SPIN_RANGE_MIN > decVal || decVal > REQIO_SPIN_RANGE_MAX) && decVal != REQIO_SPIN_RANGE_EXCEPT ) {
                    bIsValid = false;
                    message = String.Format(GetRangeFormat(), REQIO_SPIN_RANGE_MIN.ToString(), REQIO_SPIN_RANGE_MAX.ToString()) + ", " + REQIO_SPIN_RANGE_EXCEPT.ToString();
                }
            } else {
                return false;
            }

            if ( !bIsValid ) {
                // Errors from ShowRangeError are swallowed. The finally block still reloads the
                // control from the setting that m_Event maps it to, so the rejected text never
                // stays in the spin.
                try {
                    ShowRangeError(message);
                } catch {
                    /* no-op */
                } finally {
                    // 値をもとに戻す
                    DDX_Text(false, sender, m_Event[sender].ToString());
                }
            }

            return bIsValid;
        }

        private void bnDefault_Click(object sender, System.EventArgs e)
        {
            // The password box is cleared separately after SetDefaultValue resets the other
            // fields.
            SetDefaultValue(true);
            tbPassword.Text = "";
        }

        private void chEnablePassword_CheckedChanged(object sender, EventArgs e) {
            if (chEnablePassword.Checked) {
                tbPassword.Enabled = true;
            } else {
                tbPassword.Enabled = false;
            }
        }

        private void cbPlcSeries_SelectedValueChanged(object sender, EventArgs e) {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MachineLANControl));
            // The index is saved before any removal, because removing the selected item can change
            // SelectedIndex.
            int baseIndex = cbxComDataCode.SelectedIndex;
            if (cbxComDataCode.Items.Count > 2) {
                cbxComDataCode.Items.RemoveAt(2);
            }
            // Only items from index 1 up are replaced, so the shared base code at index 0 stays in
            // place.
            cbxComDataCode.Items.RemoveAt(1);
            if (cbPlcSeries.SelectedIndex == (int)OBVEVEL_PLC_SERIES.OBVEVEL_SERIES_iQF) {
                cbxComDataCode.Items.Add(resources.GetString("cbxComDataCode.Items2"));
                cbxComDataCode.Items.Add(resources.GetString("cbxComDataCode.Items3"));
            } else {
                cbxComDataCode.Items.Add(resources.GetString("cbxComDataCode.Items1"));
            }
            // This clamps the old selection to the new list. For example, with the third iQ-F code
            // selected (index 2), switching to the other series leaves two items, so baseIndex
            // becomes 1.
            if (baseIndex >= cbxComDataCode.Items.Count) {
                baseIndex = cbxComDataCode.Items.Count - 1;
            }
            cbxComDataCode.SelectedIndex = baseIndex;
        }

    }

}
