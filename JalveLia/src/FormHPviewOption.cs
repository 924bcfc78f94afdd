/*
 * A borderless Windows Forms dialog for a thin client lets an administrator pick a boot mode: the
 * default desktop or one of several appliance modes. It then writes the matching settings under
 * HKEY_LOCAL_MACHINE. The constructor checks the current account's Administrator flag, shrinks the
 * form for the hidden buttons and centres it. Load reads TCMODE for the fixed account "user",
 * checks the stored mode's button and enables each button by its add-on's install flag. Clicking a
 * mode restacks the buttons around the info panel. Next opens FormSettings and, on OK, doSave
 * writes the registry and can post a logoff to the taskbar window.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace JalveLia
{
    /// <summary>
    /// The checked radio button is the only record of the chosen mode. Load, the click handlers,
    /// Next and doSave all read or set it, and no separate field holds the mode.
    /// </summary>
    public class FormHPviewOption : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelSelect;
        private System.Windows.Forms.RadioButton radioButtonLocal;
        private System.Windows.Forms.RadioButton radioButtonVDM;
        private System.Windows.Forms.RadioButton radioButtonXen;
        private System.Windows.Forms.RadioButton radioButtonLeo;
        private System.Windows.Forms.RadioButton radioButtonIE;
        private System.Windows.Forms.RadioButton radioButtonRDP;
        private System.Windows.Forms.RadioButton radioButtonICA;
        /// <summary>
        /// Holding all seven radio buttons in this one panel makes them a single mutually exclusive
        /// group, and showPanelInfo moves them inside it.
        /// </summary>
        private System.Windows.Forms.Panel panelModes;
        private System.Windows.Forms.Label labelInfo;
        /// <summary>
        /// Its height, 72 in the designer, is the gap that showPanelInfo leaves below the checked
        /// button.
        /// </summary>
        private System.Windows.Forms.Panel panelInfo;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Label labelTitle;
        /// <summary>
        /// Because it sits inside panelInfo, it moves with the panel under whichever button is
        /// checked.
        /// </summary>
        private System.Windows.Forms.LinkLabel linkLabelNext;
        private System.Windows.Forms.Panel panelBG;
        private System.Windows.Forms.Label labelIntro;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Label labelCurrentModeTitle;
        /// <summary>
        /// Load sets this text only for the recognised appliance modes, so LOCAL and unknown values
        /// keep the designer text.
        /// </summary>
        private System.Windows.Forms.Label labelCurrentMode;

        /// <summary>
        /// FindWindow and PostMessage are imported from coredll.dll, the Windows CE system library,
        /// so these calls resolve only on that platform; doSave uses them to find the taskbar by
        /// class and post it a command.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

       /// <summary>
       /// PostMessage queues the message and returns without waiting for it to be handled, so
       /// doSave does not learn whether the logoff ran.
       /// </summary>
       [DllImport("coredll.dll")]
       private static extern bool PostMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);


        /// <summary>
        /// Components are released only when disposing is true and the container is not null; the
        /// base Form then disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout: buttons 22 pixels tall, stacked inside panelModes, with the
        /// 72-pixel info panel under Local; Leo, RDP and ICA start hidden, and Leo and ICA start
        /// disabled; it must run before anything touches the controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelSelect = new System.Windows.Forms.Label();
            this.radioButtonLocal = new System.Windows.Forms.RadioButton();
            this.radioButtonVDM = new System.Windows.Forms.RadioButton();
            this.radioButtonXen = new System.Windows.Forms.RadioButton();
            this.radioButtonLeo = new System.Windows.Forms.RadioButton();
            this.radioButtonIE = new System.Windows.Forms.RadioButton();
            this.radioButtonRDP = new System.Windows.Forms.RadioButton();
            this.radioButtonICA = new System.Windows.Forms.RadioButton();
            this.panelModes = new System.Windows.Forms.Panel();
            this.panelInfo = new System.Windows.Forms.Panel();
            this.linkLabelNext = new System.Windows.Forms.LinkLabel();
            this.labelInfo = new System.Windows.Forms.Label();
            this.buttonClose = new System.Windows.Forms.Button();
            this.labelTitle = new System.Windows.Forms.Label();
            this.panelBG = new System.Windows.Forms.Panel();
            this.labelCurrentMode = new System.Windows.Forms.Label();
            this.labelCurrentModeTitle = new System.Windows.Forms.Label();
            this.labelIntro = new System.Windows.Forms.Label();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.panelModes.SuspendLayout();
            this.panelInfo.SuspendLayout();
            this.panelBG.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelSelect
            // 
            this.labelSelect.BackColor = System.Drawing.Color.Navy;
            this.labelSelect.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.labelSelect.ForeColor = System.Drawing.Color.White;
            this.labelSelect.Location = new System.Drawing.Point(8, 126);
            this.labelSelect.Name = "labelSelect";
            this.labelSelect.Size = new System.Drawing.Size(260, 20);
            this.labelSelect.Text = "Available Modes:";
            // 
            // radioButtonLocal
            // 
            this.radioButtonLocal.BackColor = System.Drawing.Color.FromArgb(192, 224, 255);
            this.radioButtonLocal.Checked = true;
            this.radioButtonLocal.ForeColor = System.Drawing.Color.Black;
            this.radioButtonLocal.Location = new System.Drawing.Point(2, 2);
            this.radioButtonLocal.Name = "radioButtonLocal";
            this.radioButtonLocal.Size = new System.Drawing.Size(256, 22);
            this.radioButtonLocal.TabIndex = 3;
            this.radioButtonLocal.Text = "Default Desktop";
            this.radioButtonLocal.Click += new System.EventHandler(this.radioButtonLocal_Click);
            // 
            // radioButtonVDM
            // 
            this.radioButtonVDM.BackColor = System.Drawing.Color.White;
            this.radioButtonVDM.ForeColor = System.Drawing.Color.Black;
            this.radioButtonVDM.Location = new System.Drawing.Point(2, 96);
            this.radioButtonVDM.Name = "radioButtonVDM";
            this.radioButtonVDM.Size = new System.Drawing.Size(256, 22);
            this.radioButtonVDM.TabIndex = 4;
            this.radioButtonVDM.TabStop = false;
            this.radioButtonVDM.Text = "VMware View Appliance";
            this.radioButtonVDM.Click += new System.EventHandler(this.radioButtonVDM_Click);
            // 
            // radioButtonXen
            // 
            this.radioButtonXen.BackColor = System.Drawing.Color.FromArgb(192, 224, 255);
            this.radioButtonXen.ForeColor = System.Drawing.Color.Black;
            this.radioButtonXen.Location = new System.Drawing.Point(2, 118);
            this.radioButtonXen.Name = "radioButtonXen";
            this.radioButtonXen.Size = new System.Drawing.Size(256, 22);
            this.radioButtonXen.TabIndex = 5;
            this.radioButtonXen.TabStop = false;
            this.radioButtonXen.Text = "Citrix Desktop Appliance";
            this.radioButtonXen.Click += new System.EventHandler(this.radioButtonXen_Click);
            // 
            // radioButtonLeo
            // 
            this.radioButtonLeo.BackColor = System.Drawing.Color.FromArgb(192, 224, 255);
            this.radioButtonLeo.Enabled = false;
            this.radioButtonLeo.ForeColor = System.Drawing.Color.Black;
            this.radioButtonLeo.Location = new System.Drawing.Point(2, 162);
            this.radioButtonLeo.Name = "radioButtonLeo";
            this.radioButtonLeo.Size = new System.Drawing.Size(256, 22);
            this.radioButtonLeo.TabIndex = 6;
            this.radioButtonLeo.TabStop = false;
            this.radioButtonLeo.Text = "Leostream";
            this.radioButtonLeo.Visible = false;
            this.radioButtonLeo.Click += new System.EventHandler(this.radioButtonLeo_Click);
            // 
            // radioButtonIE
            // 
            this.radioButtonIE.BackColor = System.Drawing.Color.White;
            this.radioButtonIE.ForeColor = System.Drawing.Color.Black;
            this.radioButtonIE.Location = new System.Drawing.Point(2, 140);
            this.radioButtonIE.Name = "radioButtonIE";
            this.radioButtonIE.Size = new System.Drawing.Size(256, 22);
            this.radioButtonIE.TabIndex = 7;
            this.radioButtonIE.TabStop = false;
            this.radioButtonIE.Text = "Web Appliance";
            this.radioButtonIE.Click += new System.EventHandler(this.radioButtonIE_Click);
            // 
            // radioButtonRDP
            // 
            this.radioButtonRDP.BackColor = System.Drawing.Color.White;
            this.radioButtonRDP.ForeColor = System.Drawing.Color.Black;
            this.radioButtonRDP.Location = new System.Drawing.Point(2, 184);
            this.radioButtonRDP.Name = "radioButtonRDP";
            this.radioButtonRDP.Size = new System.Drawing.Size(256, 22);
            this.radioButtonRDP.TabIndex = 8;
            this.radioButtonRDP.TabStop = false;
            this.radioButtonRDP.Text = "MS RDP TS Client";
            this.radioButtonRDP.Visible = false;
            this.radioButtonRDP.Click += new System.EventHandler(this.radioButtonRDP_Click);
            // 
            // radioButtonICA
            // 
            this.radioButtonICA.BackColor = System.Drawing.Color.FromArgb(192, 224, 255);
            this.radioButtonICA.Enabled = false;
            this.radioButtonICA.ForeColor = System.Drawing.Color.Black;
            this.radioButtonICA.Location = new System.Drawing.Point(2, 206);
            this.radioButtonICA.Name = "radioButtonICA";
            this.radioButtonICA.Size = new System.Drawing.Size(256, 22);
            this.radioButtonICA.TabIndex = 9;
            this.radioButtonICA.TabStop = false;
            this.radioButtonICA.Text = "Citrix ICA Client";
            this.radioButtonICA.Visible = false;
            this.radioButtonICA.Click += new System.EventHandler(this.radioButtonICA_Click);
            // 
            // panelModes
            // 
            this.panelModes.BackColor = System.Drawing.Color.White;
            this.panelModes.Controls.Add(this.panelInfo);
            this.panelModes.Controls.Add(this.radioButtonLocal);
            this.panelModes.Controls.Add(this.radioButtonICA);
            this.panelModes.Controls.Add(this.radioButtonVDM);
            this.panelModes.Controls.Add(this.radioButtonRDP);
            this.panelModes.Controls.Add(this.radioButtonXen);
            this.panelModes.Controls.Add(this.radioButtonIE);
            this.panelModes.Controls.Add(this.radioButtonLeo);
            this.panelModes.Location = new System.Drawing.Point(8, 143);
            this.panelModes.Name = "panelModes";
            this.panelModes.Size = new System.Drawing.Size(260, 230);
            // 
            // panelInfo
            // 
            this.panelInfo.BackColor = System.Drawing.Color.FromArgb(192, 224, 255);
            this.panelInfo.Controls.Add(this.linkLabelNext);
            this.panelInfo.Controls.Add(this.labelInfo);
            this.panelInfo.Location = new System.Drawing.Point(2, 24);
            this.panelInfo.Name = "panelInfo";
            this.panelInfo.Size = new System.Drawing.Size(256, 72);
            // 
            // linkLabelNext
            // 
            this.linkLabelNext.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            this.linkLabelNext.Location = new System.Drawing.Point(200, 53);
            this.linkLabelNext.Name = "linkLabelNext";
            this.linkLabelNext.Size = new System.Drawing.Size(53, 16);
            this.linkLabelNext.TabIndex = 11;
            this.linkLabelNext.Text = "Next";
            this.linkLabelNext.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.linkLabelNext.Click += new System.EventHandler(this.linkLabelNext_Click);
            // 
            // labelInfo
            // 
            this.labelInfo.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.labelInfo.ForeColor = System.Drawing.Color.Black;
            this.labelInfo.Location = new System.Drawing.Point(20, 1);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(233, 30);
            this.labelInfo.Text = "Set this thin client to the default desktop mode.";
            // 
            // buttonClose
            // 
            this.buttonClose.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.buttonClose.Location = new System.Drawing.Point(251, 1);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(20, 20);
            this.buttonClose.TabIndex = 43;
            this.buttonClose.Text = "X";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // labelTitle
            // 
            this.labelTitle.BackColor = System.Drawing.Color.Navy;
            this.labelTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.labelTitle.ForeColor = System.Drawing.Color.White;
            this.labelTitle.Location = new System.Drawing.Point(3, 3);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(207, 20);
            this.labelTitle.Text = "IXVEVO Easy Config Utility";
            // 
            // panelBG
            // 
            this.panelBG.BackColor = System.Drawing.Color.Navy;
            this.panelBG.Controls.Add(this.panelModes);
            this.panelBG.Controls.Add(this.labelSelect);
            this.panelBG.Controls.Add(this.labelCurrentMode);
            this.panelBG.Controls.Add(this.labelCurrentModeTitle);
            this.panelBG.Controls.Add(this.labelIntro);
            this.panelBG.Controls.Add(this.buttonHelp);
            this.panelBG.Controls.Add(this.buttonClose);
            this.panelBG.Location = new System.Drawing.Point(2, 2);
            this.panelBG.Name = "panelBG";
            this.panelBG.Size = new System.Drawing.Size(274, 380);
            // 
            // labelCurrentMode
            // 
            this.labelCurrentMode.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.labelCurrentMode.ForeColor = System.Drawing.Color.White;
            this.labelCurrentMode.Location = new System.Drawing.Point(8, 91);
            this.labelCurrentMode.Name = "labelCurrentMode";
            this.labelCurrentMode.Size = new System.Drawing.Size(258, 19);
            this.labelCurrentMode.Text = "Default Desktop  ";
            this.labelCurrentMode.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labelCurrentModeTitle
            // 
            this.labelCurrentModeTitle.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.labelCurrentModeTitle.ForeColor = System.Drawing.Color.White;
            this.labelCurrentModeTitle.Location = new System.Drawing.Point(8, 72);
            this.labelCurrentModeTitle.Name = "labelCurrentModeTitle";
            this.labelCurrentModeTitle.Size = new System.Drawing.Size(260, 19);
            this.labelCurrentModeTitle.Text = "Current Mode:";
            // 
            // labelIntro
            // 
            this.labelIntro.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
            this.labelIntro.ForeColor = System.Drawing.Color.White;
            this.labelIntro.Location = new System.Drawing.Point(8, 30);
            this.labelIntro.Name = "labelIntro";
            this.labelIntro.Size = new System.Drawing.Size(260, 42);
            this.labelIntro.Text = "Use the IXVEVO Easy Config Utility to configure this thin client into one of the available modes.";
            // 
            // buttonHelp
            // 
            this.buttonHelp.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.buttonHelp.Location = new System.Drawing.Point(225, 1);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(20, 20);
            this.buttonHelp.TabIndex = 43;
            this.buttonHelp.Text = "?";
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // FormHPviewOption
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(192, 224, 255);
            this.ClientSize = new System.Drawing.Size(277, 384);
            this.ControlBox = false;
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.panelBG);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormHPviewOption";
            this.Text = "IXVEVO Easy Config Utility";
            this.Load += new System.EventHandler(this.FormHPviewOption_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormHPviewOption_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormHPviewOption_MouseMove);
            this.panelModes.ResumeLayout(false);
            this.panelInfo.ResumeLayout(false);
            this.panelBG.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #region My Code

        /// <summary>
        /// This matches the designer ClientSize height, and with no border it is also the full form
        /// height. The constructor subtracts from this constant rather than from the current
        /// Height.
        /// </summary>
        private const int FormHeight = 384;

        /// <summary>
        /// The key has no trailing backslash, so it is opened as a parent and child names are
        /// passed to OpenSubKey separately.
        /// </summary>
        private const string users_subkey = "SOFTWARE\\IXVEVO\\WBT\\USERS";
        /// <summary>
        /// The trailing backslash lets a user name be appended directly, as doSave does with
        /// "user".
        /// </summary>
        private const string Subkey_User = "SOFTWARE\\IXVEVO\\WBT\\USERS\\";
        private const string wbt_subkey = "SOFTWARE\\IXVEVO\\WBT";
        private const string ca_subkey = "SOFTWARE\\IXVEVO\\WBT\\ConnectionAdministrator2";
        /// <summary>
        /// Startup entries are numbered subkeys of this key; doSave creates or deletes the one
        /// named by Value_AppVal.
        /// </summary>
        private const string Subkey_Startup = "SOFTWARE\\IXVEVO\\WBT\\Shell\\Startup";
        /// <summary>
        /// Each add-on is checked under this key plus a Module_ name, joined in ModuleCheck.
        /// </summary>
        private const string Subkey_Apps = "SOFTWARE\\Apps\\";

        private const string AccountDisabled = "AccountDisabled";
        private const string Key_TCMODE = "TCMODE";
        private const string Key_Instl = "Instl";

        /// <summary>
        /// These strings are stored in TCMODE and compared exactly, case-sensitively, by Load, so a
        /// value such as "vdm" matches no mode.
        /// </summary>
        private const string Mode_Local = "LOCAL";
        private const string Mode_VDM = "VDM";
        private const string Mode_XEN = "XEN";
        private const string Mode_Leo = "LEO";
        private const string Mode_IE = "IE";
        private const string Mode_RDP = "RDP";
        private const string Mode_ICA = "ICA";

        /// <summary>
        /// There is no add-on name for XEN, so the Citrix Desktop button borrows Module_IE.
        /// </summary>
        private const string Module_ICA = "AddOn ICA";
        private const string Module_IE = "AddOn Internet Explorer";
        private const string Module_VDM = "AddOn VDM Client";
        private const string Module_Leo = "AddOn Leostream";
        private const string Module_RDP = "AddOn RDP";

        private const string Key_DLWKeys = "DisableLocalWindowsKeys";
        private const string Key_autologondlg = "AutoLogonDlg";
        private const string Key_autologon = "AutologonEnabled";
        private const string Key_Account = "AutologonAccount";
        private const string Value_AdminAccount = "Administrator";

        private const string Key_appStart = "AutoStart";
        private const string Key_taskbar = "HideTaskBar";
        private const string Key_HideUI = "HideUI";
        private const string Key_Kiosk = "Kiosk";
        private const string Key_NoKiosk = "AdminNoKiosk";

        /// <summary>
        /// This is the name of the startup subkey, not a registry value.
        /// </summary>
        private const string Value_AppVal = "01";
        private const string Key_Application = "Application";
        private const string Value_loaderexe = "HPviews.exe";
        private const string Key_cmdLine = "CmdLine";
        private const string Key_WOP = "WaitOnProcess";

        /// <summary>
        /// The class name is matched by FindWindow, and IDM_LOGOFF is sent as the wParam of
        /// WM_COMMAND.
        /// </summary>
        private const string TrayClassName = "HHTaskBar";
        private const int IDM_LOGOFF = 25;

        /// <summary>
        /// InitializeComponent must come first, because checkUserRight and the resizing both touch
        /// controls. The permission message box therefore appears before the form is ever shown.
        /// </summary>
        public FormHPviewOption()
        {
            InitializeComponent();
            checkUserRight();
            // The Leo, RDP and ICA buttons are hidden, so three button heights are cut from the
            // panel, the backdrop and the form; with 22-pixel buttons the form goes from 384 to
            // 318 pixels tall.
            panelModes.Height -= radioButtonICA.Height * 3;
            panelBG.Height -= radioButtonICA.Height * 3;
            this.Height =  FormHeight - radioButtonICA.Height * 3;
            // Centring runs after the resize, so it uses the 318-pixel height; on a 480-pixel-tall
            // working area the top is (480-318)/2 = 81.
            CenterForm(this);
        }

        /// <summary>
        /// Reads which account is current, then that account's Administrator value. admin stays 0
        /// unless every step succeeds.
        /// </summary>
        private void checkUserRight()
        {
            int admin = 0;
            try
            {
                // The account named by USERS\Current must have a nonzero Administrator value. A
                // missing key or value is caught and counts as not admin.
                RegistryKey regKey_Users = Registry.LocalMachine.OpenSubKey(users_subkey);
                string user = regKey_Users.GetValue("Current").ToString();
                RegistryKey regKey_Current = regKey_Users.OpenSubKey(user);
                // Unboxing to int works only for a DWORD value; a string value throws
                // InvalidCastException and is treated as not admin.
                admin = (int)regKey_Current.GetValue("Administrator", 0);
                regKey_Current.Close();
                regKey_Users.Close();
            }
            catch
            { 
                
            }

            // Any nonzero value passes, negative numbers included.
            if (admin == 0)
            {
                MessageBox.Show("You must have administrator's right to execute this program.", "Permission denied",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                // Closed inside the constructor, the form is disposed, and Program.Main does not
                // run it.
                Close();
            }
        }

        /// <summary>
        /// Runs when the form is first shown, after the constructor. It reads the fixed account
        /// "user", not the Current account that checkUserRight inspected.
        /// </summary>
        private void FormHPviewOption_Load(object sender, EventArgs e)
        {
            try
            {
                // The account name is fixed, as in doSave. If this open fails, the catch skips
                // all of the current-mode display.
                RegistryKey regKey_User = Registry.LocalMachine.OpenSubKey("SOFTWARE\\IXVEVO\\WBT\\USERS\\user", true);
                // A non-DWORD AccountDisabled throws here and skips the rest of the try. Only the
                // value 1 is reset; any other number is left as it is.
                int account = (int)regKey_User.GetValue(AccountDisabled, 0);
                if (account == 1)
                {
                    // A disabled kiosk account is turned back on every time the tool opens, so the
                    // appliance modes can log on to it again.
                    regKey_User.SetValue(AccountDisabled, 0);
                    Registry.LocalMachine.Flush();
                }

                // A missing TCMODE counts as LOCAL. Unknown values leave Local checked and print
                // no mode name, though the button text still changes.
                string val = regKey_User.GetValue(Key_TCMODE, Mode_Local).ToString();
                // Checking Local first means each matching branch below moves the check away from
                // it, and doSave always finds a checked button.
                radioButtonLocal.Checked = true;

                // Only the caption changes; doSave decides by Checked, never by Text.
                if (val != Mode_Local)
                {
                    radioButtonLocal.Text = "Restore Default Desktop";
                }
                // These ifs are independent, but the mode strings are distinct, so at most one
                // branch runs.
                if (val == Mode_VDM)
                {
                    radioButtonVDM.Checked = true;
                    // The click handler is called directly because setting Checked in code does
                    // not move the info panel under the chosen button.
                    radioButtonVDM_Click(radioButtonVDM, EventArgs.Empty);
                    this.labelCurrentMode.Text = "VMware View Appliance";
                }
                if (val == Mode_XEN)
                {
                    radioButtonXen.Checked = true;
                    radioButtonXen_Click(radioButtonXen, EventArgs.Empty);
                    this.labelCurrentMode.Text = "Citrix Desktop Appliance";
                }
                if (val == Mode_Leo)
                {
                    radioButtonLeo.Checked = true;
                    radioButtonLeo_Click(radioButtonLeo, EventArgs.Empty);
                    this.labelCurrentMode.Text = "Leostream Appliance";
                }
                if (val == Mode_IE)
                {
                    radioButtonIE.Checked = true;
                    radioButtonIE_Click(radioButtonIE, EventArgs.Empty);
                    this.labelCurrentMode.Text = "Web Appliance";
                }
                if (val == Mode_RDP)
                {
                    radioButtonRDP.Checked = true;
                    radioButtonRDP_Click(radioButtonRDP, EventArgs.Empty);
                    this.labelCurrentMode.Text = "RDP Appliance";
                }
                if (val == Mode_ICA)
                {
                    radioButtonICA.Checked = true;
                    radioButtonICA_Click(radioButtonICA, EventArgs.Empty);
                    this.labelCurrentMode.Text = "ICA Appliance";
                }

                regKey_User.Close();
            }
            catch { }

            // Enabling runs after the try block, so a button is still greyed out when its add-on
            // is not installed, even if the stored mode selected it.
            radioButtonICA.Enabled = ModuleCheck(Module_ICA);
            radioButtonIE.Enabled = ModuleCheck(Module_IE);
            // The Citrix Desktop button is enabled by the Internet Explorer add-on's install flag,
            // not by a Citrix module of its own.
            radioButtonXen.Enabled = ModuleCheck(Module_IE);
            radioButtonVDM.Enabled = ModuleCheck(Module_VDM);
            radioButtonLeo.Enabled = ModuleCheck(Module_Leo);
            radioButtonRDP.Enabled = ModuleCheck(Module_RDP);

        }

        /// <summary>
        /// Returns true only when the add-on key exists and Instl is a DWORD equal to 1. A missing
        /// Instl reads as 0, and a non-DWORD value throws and returns false.
        /// </summary>
        private bool ModuleCheck(string ModuleName)
        {
            try
            {
                RegistryKey regKey_ModuleKey = Registry.LocalMachine.OpenSubKey(Subkey_Apps + ModuleName);
                // The module counts as installed only when Instl is exactly 1. A missing key
                // throws, and the catch returns false.
                int installed = (int)regKey_ModuleKey.GetValue(Key_Instl, 0);
                regKey_ModuleKey.Close();

                if (installed == 1)
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Takes an object and casts it to Form. Anything else throws InvalidCastException, which
        /// is caught, leaving the location unchanged.
        /// </summary>
        public void CenterForm(object i_form)
        {
            try
            {
                Form f = (Form)i_form;
                Screen myScreen = Screen.PrimaryScreen;
                // Only the working area's Width and Height are used, not its X and Y offsets, so
                // the point is measured from the screen origin.
                Rectangle r = myScreen.WorkingArea;
                // The form is placed in the middle of the primary screen's working area. Any
                // failure leaves the default location.
                Point p = new Point((r.Width - f.Width) / 2, (r.Height - f.Height) / 2);
                // Manual is needed so that showing the form uses Location instead of a
                // system-chosen position.
                f.StartPosition = FormStartPosition.Manual;
                f.Location = p;
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Writes the chosen mode, then either the kiosk settings or the desktop defaults. The
        /// account is always "user", and Administrator is the account restored for desktop mode.
        /// </summary>
        private void doSave()
        {
            // mode starts empty and is overwritten by whichever check below matches.
            string mode = string.Empty;
            string username = "user" ;

            if (radioButtonLocal.Checked == true)
            {
                mode = Mode_Local;
            }
            if (radioButtonVDM.Checked == true)
            {
                mode = Mode_VDM;
            }
            if (radioButtonXen.Checked == true)
            {
                mode = Mode_XEN;
            }
            if (radioButtonLeo.Checked == true)
            {
                mode = Mode_Leo;
            }
            if (radioButtonIE.Checked == true)
            {
                mode = Mode_IE;
            }
            if (radioButtonRDP.Checked == true)
            {
                mode = Mode_RDP;
            }
            // Radio buttons in one panel are exclusive, so at most one of these checks matches. If
            // none is checked, mode stays empty, and that empty value is written and treated
            // as an appliance mode.
            if (radioButtonICA.Checked == true)
            {
                mode = Mode_ICA;
            }
                    
            try
            {
                // If the "user" key is missing, OpenSubKey returns null and SetValue throws into
                // the outer catch before anything is written.
                RegistryKey regKey_user = Registry.LocalMachine.OpenSubKey(Subkey_User + username, true);
                regKey_user.SetValue(Key_TCMODE, mode);
                regKey_user.Close();

                // CreateSubKey makes sure the kiosk key exists. The WBT and Startup keys must
                // already exist or the calls below throw.
                RegistryKey regKey_CA = Registry.LocalMachine.CreateSubKey(ca_subkey);
                RegistryKey regKey_WBT = Registry.LocalMachine.OpenSubKey(wbt_subkey, true);
                RegistryKey regKey_Startup = Registry.LocalMachine.OpenSubKey(Subkey_Startup, true);
                RegistryKey regKey_App;

                // Every mode other than LOCAL takes this branch, including an empty string.
                if (mode != Mode_Local)  //Enter appliance mode
                {
                    // Passing an int makes SetValue write a REG_DWORD, which is the type Load's
                    // int casts expect to read back.
                    regKey_WBT.SetValue(Key_DLWKeys, 1);
                    regKey_WBT.SetValue(Key_autologondlg, 1);
                    // Autologon is turned on here but not turned off in the desktop branch, which
                    // only moves the account back to Administrator.
                    regKey_WBT.SetValue(Key_autologon, 1);
                    // This is the same account whose AccountDisabled flag Load clears each time
                    // the tool opens.
                    regKey_WBT.SetValue(Key_Account, username);
                    regKey_WBT.Close();

                    regKey_CA.SetValue(Key_appStart, 1);
                    regKey_CA.SetValue(Key_taskbar, 1);
                    regKey_CA.SetValue(Key_HideUI, 1);
                    regKey_CA.SetValue(Key_Kiosk, 1);
                    // AdminNoKiosk is set here but never cleared when restoring the desktop.
                    regKey_CA.SetValue(Key_NoKiosk, 1);
                    regKey_CA.Close();

                    // Startup entry "01" launches the loader, with WaitOnProcess 1 and an empty
                    // command line. Restoring the desktop deletes this whole subkey.
                    regKey_App = regKey_Startup.CreateSubKey(Value_AppVal);
                    regKey_App.SetValue(Key_Application, Value_loaderexe);
                    regKey_App.SetValue(Key_cmdLine, string.Empty);

                    regKey_App.SetValue(Key_WOP, 1);
                    regKey_App.Close();
                    regKey_Startup.Close();
                }
                else   //Restore to default desktop
                {
                    // These reverse the appliance values for DisableLocalWindowsKeys and
                    // AutoLogonDlg, writing 0 rather than deleting the values.
                    regKey_WBT.SetValue(Key_DLWKeys, 0);
                    regKey_WBT.SetValue(Key_autologondlg, 0);
                    regKey_WBT.SetValue(Key_Account, Value_AdminAccount);
                    regKey_WBT.Close();

                    // The four kiosk flags are set to 0 rather than removed, so the
                    // ConnectionAdministrator2 key keeps existing.
                    regKey_CA.SetValue(Key_appStart, 0);
                    regKey_CA.SetValue(Key_taskbar, 0);
                    regKey_CA.SetValue(Key_HideUI, 0);
                    regKey_CA.SetValue(Key_Kiosk, 0);
                    regKey_CA.Close();

                    try
                    {
                        // A missing subkey throws here, and that is ignored so a repeat restore
                        // still succeeds.
                        regKey_Startup.DeleteSubKeyTree(Value_AppVal); //delete key
                    }
                    catch { }

                    regKey_Startup.Close();
                }

                // The registry is flushed so the settings reach storage before the shell is
                // restarted.
                Registry.LocalMachine.Flush();
                Registry.LocalMachine.Close();

                // FormEndDialog is given this form. Only a Yes result posts the logoff; any other
                // result leaves the new settings to take effect later.
                Form f = new FormEndDialog(this);
                if (DialogResult.Yes == f.ShowDialog())
                {
                    // A null window name makes FindWindow match by class alone. If no taskbar
                    // window is found, nothing is posted.
                    IntPtr hWndTray = FindWindow(TrayClassName, null);
                    if (!hWndTray.Equals(IntPtr.Zero))
                        PostMessage(hWndTray, WM_COMMAND, (IntPtr)IDM_LOGOFF, IntPtr.Zero);
                }
                f.Dispose();
            }
            catch (Exception error)
            {
                // A failure partway through leaves any values already written in place, since
                // nothing is rolled back.
                MessageBox.Show("Error: Fail to write settings to registry.\n" + error.Message, "Unable to Save");
            }
        }

        /// <summary>
        /// Stacks the buttons in a fixed order below the Local button, one height apart. Every
        /// button after the checked one is pushed down by the info panel's height, and the panel is
        /// then placed under RB.
        /// </summary>
        private void showPanelInfo(RadioButton RB, string new_text)
        {
            // panelheight never resets once it is set, so every button after the checked one keeps
            // the 72-pixel gap.
            int panelheight = 0;

            // position counts the button slots above each button. With VDM checked, VDM sits at
            // 2+22 = 24 and Xen at 2+44+72 = 118, and the panel fills 46 to 118.
            int position = 0;
            position++;
            if (radioButtonLocal.Checked == true)
                panelheight = panelInfo.Height;
            // With Local at Y=2, 22-pixel buttons and a 72-pixel panel, checking Local puts VDM at
            // 2+22+72=96, which matches the designer layout.
            radioButtonVDM.Location = new Point(radioButtonLocal.Location.X, radioButtonLocal.Location.Y + radioButtonLocal.Height * position + panelheight);

            position++;
            if (radioButtonVDM.Checked == true)
                panelheight = panelInfo.Height;
            radioButtonXen.Location = new Point(radioButtonLocal.Location.X, radioButtonLocal.Location.Y + radioButtonLocal.Height * position + panelheight);

            position++;
            if (radioButtonXen.Checked == true)
                panelheight = panelInfo.Height;
            // IE is placed before Leo here, the reverse of the designer's TabIndex order.
            radioButtonIE.Location = new Point(radioButtonLocal.Location.X, radioButtonLocal.Location.Y + radioButtonLocal.Height * position + panelheight);

            position++;
            if (radioButtonIE.Checked == true)
                panelheight = panelInfo.Height;
            // Leo and RDP are hidden but still get positions, so they still add to the stacking
            // for the buttons after them.
            radioButtonLeo.Location = new Point(radioButtonLocal.Location.X, radioButtonLocal.Location.Y + radioButtonLocal.Height * position + panelheight);

            position++;
            if (radioButtonLeo.Checked == true)
                panelheight = panelInfo.Height;
            radioButtonRDP.Location = new Point(radioButtonLocal.Location.X, radioButtonLocal.Location.Y + radioButtonLocal.Height * position + panelheight);

            position++;
            if (radioButtonRDP.Checked == true)
                panelheight = panelInfo.Height;
            radioButtonICA.Location = new Point(radioButtonLocal.Location.X, radioButtonLocal.Location.Y + radioButtonLocal.Height * position + panelheight);

            // RB must be the checked button, or the panel ends up somewhere other than where the
            // other buttons left a gap.
            panelInfo.Location = new Point(RB.Location.X, RB.Location.Y + RB.Height);
            // The buttons alternate light blue and white, so copying RB's colour makes the panel
            // look like part of its button.
            panelInfo.BackColor = RB.BackColor;
            labelInfo.Text = new_text;
        }

        /// <summary>
        /// Each handler passes its own sender, which is the button just checked, and that satisfies
        /// showPanelInfo's need for the checked button.
        /// </summary>
        private void radioButtonLocal_Click(object sender, EventArgs e)
        {
            showPanelInfo((RadioButton)sender, "Set this thin client to the default desktop mode.");
        }

     
        private void radioButtonVDM_Click(object sender, EventArgs e)
        {
            showPanelInfo((RadioButton)sender, "Set this thin client to be a VDM Client.");
        }

        private void radioButtonXen_Click(object sender, EventArgs e)
        {
            showPanelInfo((RadioButton)sender, "Set this thin client to be a Xen appliance.");
        }

        private void radioButtonLeo_Click(object sender, EventArgs e)
        {
            showPanelInfo((RadioButton)sender, "Set this thin client to be a Leostream Client.");
        }

        private void radioButtonIE_Click(object sender, EventArgs e)
        {
            showPanelInfo((RadioButton)sender, "Set this thin client to be a Web appliance.");
        }

        private void radioButtonRDP_Click(object sender, EventArgs e)
        {
            showPanelInfo((RadioButton)sender, "Set this thin client to be a MS RDP Client.");
        }

        private void radioButtonICA_Click(object sender, EventArgs e)
        {
            showPanelInfo((RadioButton)sender, "Set this thin client to be a Citrix ICA Client.");
        }

        /// <summary>
        /// The form has no border or control box, so this button is its visible way to close.
        /// Answering No keeps the form open.
        /// </summary>
        private void buttonClose_Click(object sender, EventArgs e)
        {

            if (DialogResult.Yes == MessageBox.Show("Are you sure you want to exit without saving changes?"
                                                                , "IXVEVO Easy Config Utility", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1)
            )
            {
                this.Close();
            }
        }

        /// <summary>
        /// A new ResourceManager is built on each click, and it looks up StringHelp in the embedded
        /// resource named "JalveLia.Properties.Resources".
        /// </summary>
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager("JalveLia.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly());
            MessageBox.Show(resources.GetString("StringHelp"), "IXVEVO EasyConfig Help");
        }




        private void FormHPviewOption_MouseDown(object sender, MouseEventArgs e)
        {

        }

        private void FormHPviewOption_MouseMove(object sender, MouseEventArgs e)
        {

        }

        #endregion

        /// <summary>
        /// Each mode opens a settings dialog first, and settings are saved only when it returns OK.
        /// ICA and Leo have no branch, so Next does nothing for them.
        /// </summary>
        private void linkLabelNext_Click(object sender, EventArgs e)
        {
            // Only the Local branch fills Instr; the other branches pass their text inline.
            string Instr = string.Empty;
            
            if (radioButtonLocal.Checked == true)
            {
                Instr = "This is the default mode with your shipping thin client. In this mode, " +  
                    "the thin client boots in the standard desktop mode, without making any default connections.";
                // FormSettings receives the mode, the same fixed account name that doSave uses,
                // this form, and the instruction text.
                Form formS = new FormSettings(Mode_Local,
                    "user", this,Instr);
                // doSave reads the radio buttons again rather than the mode passed here. The two
                // agree only while the checked button stays unchanged during the dialog.
                if (DialogResult.OK == formS.ShowDialog())
                {
                    doSave();
                }
                formS.Dispose();
            }
            if (radioButtonVDM.Checked == true)
            {
                Form formS = new FormSettings(Mode_VDM,
                    "user", this,"This will set your thin client to boot in VMware View mode");

                if (DialogResult.OK == formS.ShowDialog())
                {
                    doSave();
                }
                formS.Dispose();
            }
            if (radioButtonXen.Checked == true)
            {
                Form formS = new FormSettings(Mode_XEN,
                    "user", this, "This will set your thin client to boot in Citrix XenDesktop mode.");

                if (DialogResult.OK == formS.ShowDialog())
                {
                    doSave();
                }
                formS.Dispose();
            }
            if (radioButtonIE.Checked == true)
            {
                Form formS = new FormSettings(Mode_IE,
                    "user", this, "This will set your thin client to boot as web appliance.");

                if (DialogResult.OK == formS.ShowDialog())
                {
                    doSave();
                }
                formS.Dispose();
            }
            if (radioButtonRDP.Checked == true)
            {
                Form formS = new FormSettings(Mode_RDP,
                    "user", this, 
                    "This will set this thin client to be Microsoft RDP Client." + 
                    "\nPress 'Next >' for more settings or click the last tab and press 'Finish' to proceed."
                    );
                if (DialogResult.OK == formS.ShowDialog())
                {
                    doSave();
                }
                formS.Dispose();
            }
        }
        /// <summary>
        /// Standard Windows WM_COMMAND message id.
        /// </summary>
        private static uint WM_COMMAND = 0x0111;
    }
}
