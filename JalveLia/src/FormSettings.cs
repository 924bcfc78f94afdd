/*
 * Shows a wizard-style dialog that loads and saves connection settings for one of five broker
 * types ("LOCAL", "IE", "XEN", "RDP", "VDM") in the Windows registry and the system proxy. The
 * constructor builds the controls and reads the current proxy through a native helper. It then
 * branches on the broker type to drop the tab pages that type does not use and to prefill fields
 * from that type's registry key. Next steps through the remaining pages; on the last page it
 * branches on the same type to a do method that writes the values back, and the form closes with
 * OK only if that write threw nothing. The user name passed in picks the per-user subkey for the
 * IE, XEN and VDM paths.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace JalveLia
{
    /// <summary>
    /// Tab pages start in the order Server (0), Experience (1), Credentials (2), Proxy (3), as
    /// added in InitializeComponent, and every RemoveAt call below depends on that order.
    /// </summary>
    public class FormSettings : Form
    {
        /// <summary>
        /// Native call that applies a proxy of the form "address:port" with a bypass list; passing
        /// null for both is how the do methods turn the proxy off.
        /// </summary>
        [DllImport("hpproxyutil.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int setIEproxy([MarshalAs(UnmanagedType.LPWStr)]String proxy, [MarshalAs(UnmanagedType.LPWStr)]String bypass);

        /// <summary>
        /// Native call that fills the two caller-allocated buffers with the current proxy string
        /// and bypass list and reports an access type through the out parameter.
        /// </summary>
        [DllImport("hpproxyutil.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern void getIEproxy(System.Text.StringBuilder proxy, System.Text.StringBuilder bypass, out int AccessType);
        
        /// <summary>
        /// Slider positions map one to one onto these entries, and initResolution overwrites one
        /// slot with "Full Screen". The array is therefore shared, changing state that
        /// trackBarResolution_ValueChanged and doRDP read back.
        /// </summary>
        private string[] resolutions = { "640x480", "800x600", "1024x768", "1152x864", "1280x1024", "1600x1200", "Full Screen" };
        /// <summary>
        /// Becomes part of every per-user registry path under LocalMachine, so it must name an
        /// existing user subkey for the VDM save to succeed.
        /// </summary>
        private string user;
        /// <summary>
        /// Kept so buttonNext_Click can pick the same save routine that the constructor picked for
        /// loading.
        /// </summary>
        private string broker_type;

        private System.ComponentModel.IContainer components = null;
        private TabControl tabControlSettings;
        private TabPage tabPageDesc;
        private TabPage tabPageExp;
        private Button buttonNext;
        private Button buttonBack;
        private Button buttonCancel;
        private Button buttonClose;
        private Label labelTitle;
        private Label labelDesc;
        private TabPage tabCredential;
        private TabPage tabPageProxy;
        private Panel panelBack;
        private TextBox textBoxAddress;
        private Label labelAddress;
        private TextBox textBoxDomain;
        private Label labelDomain;
        private TextBox textBoxPassword;
        private Label labelPassword;
        private TextBox textBoxUsername;
        private Label labelUser;
        private Label labelSizeSelected;
        private TrackBar trackBarResolution;
        private Label labelResolution;
        private ComboBox comboBoxColor;
        private Label labelColor;
        private Label labelProxyPort;
        private TextBox textBoxProxyPort;
        private Label labelProxyAddress;
        private TextBox textBoxProxyAddr;
        private CheckBox checkBoxProxy;
        private CheckBox checkBoxSecure;
        private Label labelCredentials;

        /// <summary>
        /// Proxy fields are filled before the broker branch, so every type starts from the current
        /// system proxy. A BrokerType matching no case keeps all four pages and the default title,
        /// and on Finish it saves nothing but still closes with OK.
        /// </summary>
        public FormSettings(string BrokerType, string Username, FormHPviewOption FHP, string description)
        {
            user = Username;
            broker_type = BrokerType;
            InitializeComponent();
            FHP.CenterForm(this);
            // Set after InitializeComponent so this height overrides the designer's client size.
            this.Height = 255;
            labelDesc.Text = description;
            this.Text = "Contoso Easy Config Settings";
            initProxy();

            switch (BrokerType)
            {
                case "LOCAL":
                    initializeLocal();
                    break;
                case "IE":
                    initializeWeb();
                    break;
                case "XEN":
                    initializeXen();
                    break;
                case "RDP":
                    initializeRDP();
                    break;
                case "VDM":
                    initializeVDM();
                    break;
            }
        }

        private void initProxy()
        {
            try
            {
                // Both buffers get 512 characters of capacity for the native call to write into.
                System.Text.StringBuilder proxy = new System.Text.StringBuilder(512);
                System.Text.StringBuilder bypass = new System.Text.StringBuilder(512);
                int accessType = 0;
                getIEproxy(proxy, bypass, out accessType);

                // Expects "host:port". A proxy string with no colon leaves proxies with one
                // element, so proxies[1] throws and the catch unchecks the proxy box.
                String[] proxies = proxy.ToString().Split(':');
                textBoxProxyAddr.Text = proxies[0];
                textBoxProxyPort.Text = proxies[1];
                // Access type 1 leaves the address fields filled but marks the proxy as unused.
                // Unchecking also fires checkBoxProxy_CheckStateChanged, which disables the two
                // text boxes.
                if (accessType == 1)
                {
                    checkBoxProxy.Checked = false;
                }
                proxy = null;
                bypass = null;
            }
            catch
            {
                checkBoxProxy.Checked = false;
            }
        }

        /// <summary>
        /// Limits the slider to the listed sizes that fit the primary screen, plus one final "Full
        /// Screen" position, and selects the saved size if it is among them. Example on a 1280x1024
        /// screen: entries 0 to 4 fit, "1600x1200" does not, so the loop breaks at index 5. Maximum
        /// becomes 5, slot 5 becomes "Full Screen", and a saved 1280x1024 selects position 4. Any
        /// other size, including -1x-1, selects position 5.
        /// </summary>
        private void initResolution(int width, int height)
        {
            // Raised to the full list first so that setting Value to any matching index inside the
            // loop is in range.
            trackBarResolution.Maximum = resolutions.Length - 1;
            Screen screen = Screen.PrimaryScreen;
            Rectangle bounds = screen.Bounds;
            int index = 0;
            int found = 0;

            foreach(string res in resolutions)
            {
                // The last entry is "Full Screen" and has no "x" to parse, so the loop stops
                // before it. A screen larger than every size therefore ends with index 6.
                if (index == (resolutions.Length - 1)) { break; }
                string[] size = res.Split('x');
                if (width == Int32.Parse(size[0]) && height == Int32.Parse(size[1]))
                {
                    trackBarResolution.Value = index;
                    found = 1;
                }
                if (Int32.Parse(size[0]) > bounds.Width || Int32.Parse(size[1]) > bounds.Height)
                {
                    break;
                }
                index++;
            }
            // Lowering Maximum also clamps a Value that was set higher.
            trackBarResolution.Maximum = index;
            resolutions[index] = "Full Screen";
            if (found != 1) { trackBarResolution.Value = index; }
        }

        private void initializeLocal()
        {
            labelTitle.Text = "Standard desktop - Settings";
            // Removed from the highest index down so each earlier index still points at the
            // intended page; only Server remains.
            tabControlSettings.TabPages.RemoveAt(3);
            tabControlSettings.TabPages.RemoveAt(2);
            tabControlSettings.TabPages.RemoveAt(1);
            tabControlSettings.SelectedIndex = 0;
            // The address row is hidden because the local type connects to no server.
            labelAddress.Visible = false;
            textBoxAddress.Visible = false;
        }

        private void initializeWeb()
        {
            try
            {
                // Leaves Server and Proxy.
                tabControlSettings.TabPages.RemoveAt(2);
                tabControlSettings.TabPages.RemoveAt(1);
                tabControlSettings.SelectedIndex = 0;

                labelTitle.Text = "Web Appliance - Settings";
                // A missing key makes OpenSubKey return null, so the next line throws and the
                // catch leaves the address blank.
                RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\IXVEVO\WBT\USERS\" + user + @"\IE");
                textBoxAddress.Text = key.GetValue("WebAddress", "").ToString();
                key.Close();
            }
            catch
            {

            }
        }

        private void initializeXen()
        {
            try
            {
                // Leaves Server and Proxy, the same pages as the IE type.
                tabControlSettings.TabPages.RemoveAt(2);
                tabControlSettings.TabPages.RemoveAt(1);
                tabControlSettings.SelectedIndex = 0;

                labelTitle.Text = "Citrix XenDesktop - Settings";
                RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\IXVEVO\WBT\USERS\" + user + @"\XEN");
                textBoxAddress.Text = key.GetValue("WebAddress", "").ToString();
                key.Close();
            }
            catch
            {

            }
        }

        private void initializeRDP()
        {
            try
            {
                // Drops only Proxy, leaving Server, Experience and Credentials.
                tabControlSettings.TabPages.RemoveAt(3);
                tabControlSettings.SelectedIndex = 0;

                labelTitle.Text = "Microsoft RDP - Settings";
                RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Terminal Server Client\HPThinRDP");

                textBoxAddress.Text = key.GetValue("ServerName", "").ToString();
                // The casts assume DWORD values, which come back as int. A missing value falls
                // back to 32 bits per pixel and screen mode 0.
                int depth = (int)key.GetValue("Session Bpp", 32);
                int screenMode = (int)key.GetValue("Screen Mode ID", 0);
                int width, height;
                
                // Mode 1 means a fixed window size is stored. Any other mode passes -1 so
                // initResolution selects the "Full Screen" position.
                if (screenMode == 1)
                {
                    width = (int)key.GetValue("DesktopWidth", -1);
                    height = (int)key.GetValue("DesktopHeight", -1);
                    initResolution(width, height);
                }
                else
                {
                    initResolution(-1, -1);
                }

                key.Close();

                // Maps bits per pixel onto the combo order 8, 15, 16, 24, 32. Any other depth
                // leaves the combo with nothing selected, and doRDP then saves 32.
                switch (depth)
                {
                    case 8:
                        comboBoxColor.SelectedIndex = 0;
                        break;
                    case 15:
                        comboBoxColor.SelectedIndex = 1;
                        break;
                    case 16:
                        comboBoxColor.SelectedIndex = 2;
                        break;
                    case 24:
                        comboBoxColor.SelectedIndex = 3;
                        break;
                    case 32:
                        comboBoxColor.SelectedIndex = 4;
                        break;
                }
            }
            catch
            {
                // A missing key or value still bounds the resolution slider to the list.
                initResolution(-1, -1);
            }
        }

        private void initializeVDM()
        {
            try
            {
                // The https box starts hidden in the designer and is shown only for this type.
                checkBoxSecure.Visible = true;
                // Drops Experience, leaving Server, Credentials and Proxy.
                tabControlSettings.TabPages.RemoveAt(1);
                tabControlSettings.SelectedIndex = 0;

                labelTitle.Text = "VMware View - Settings";
                // Registry.GetValue takes the full hive-qualified path. It returns null when the
                // key itself is missing, so ToString throws and the catch keeps whatever fields
                // were already set.
                String KeyPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\IXVEVO\WBT\USERS\" + user + @"\VDM\settings";

                textBoxAddress.Text = Registry.GetValue(KeyPath, "server", "").ToString();
                textBoxUsername.Text = Registry.GetValue(KeyPath, "username", "").ToString();
                textBoxDomain.Text = Registry.GetValue(KeyPath, "domain", "").ToString();

                String encodedPW = Registry.GetValue(KeyPath, "password", "").ToString();
                // The stored password is reversed with DecryptString, the counterpart of the
                // EncryptString call in doVDM.
                textBoxPassword.Text = DecryptString(encodedPW);

                // The https box follows the stored scheme, so saving again without touching it
                // keeps the same scheme.
                if (textBoxAddress.Text.IndexOf(@"https://") == 0)
                {
                    checkBoxSecure.Checked = true;
                }
                else
                {
                    checkBoxSecure.Checked = false;
                }
            }
            catch
            {

            }
        }

        private void doLocal()
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Any exception from the registry writes goes up to buttonNext_Click, which reports it and
        /// keeps the dialog open.
        /// </summary>
        private void doWeb()
        {
            RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\IXVEVO\WBT\USERS\" + user + @"\IE");
            key.SetValue("WebAddress", textBoxAddress.Text);
            key.SetValue("WebSearch", "www.google.com");
            key.Close();
            Registry.LocalMachine.Flush();

            // The proxy is applied only after the registry write succeeds. Bypass "<local>" is the
            // one bypass entry ever sent.
            if (checkBoxProxy.Checked == false) { setIEproxy(null, null); }
            else
            {
                setIEproxy(textBoxProxyAddr.Text + ":" + textBoxProxyPort.Text, "<local>");
            }
        }

        /// <summary>
        /// Turns the color and size choices into connection values under the current user's key.
        /// The combo index maps back to 8, 15, 16, 24 or 32 bits, and an unselected combo gives 32.
        /// </summary>
        private void doRDP()
        {
            int depth = 32;
            switch (comboBoxColor.SelectedIndex)
            {
                case 0:
                    depth = 8;
                    break;
                case 1:
                    depth = 15;
                    break;
                case 2:
                    depth = 16;
                    break;
                case 3:
                    depth = 24;
                    break;
                case 4:
                    depth = 32;
                    break;
                default:
                    depth = 32;
                    break;
            }
            
            // Defaults to the primary screen size in mode 0, which is what the "Full Screen" label
            // keeps.
            Screen screen = Screen.PrimaryScreen;
            Rectangle bounds = screen.Bounds;
            int width = bounds.Width;
            int height = bounds.Height;
            int screenMode = 0;

            // Parses a label such as "1024x768" into width 1024, height 768 and mode 1. A label
            // that fails to parse keeps the screen size and mode 0.
            if (labelSizeSelected.Text.ToLower() != "full screen")
            {
                String[] size = labelSizeSelected.Text.Split('x');
                try
                {
                    width = Int32.Parse(size[0]);
                    height = Int32.Parse(size[1]);
                    screenMode = 1;
                }
                catch { }
            }

            // CreateSubKey opens the key, or creates it if missing, so the first save also works.
            // DesktopWidth, DesktopHeight, Screen Mode ID, Session Bpp and ServerName are the
            // values initializeRDP reads back.
            RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Terminal Server Client\HPThinRDP");
            key.SetValue("Alternate Shell", "");
            key.SetValue("AudioMode", 0);
            key.SetValue("Authentication Level", 0);
            key.SetValue("BitmapCachePersistEnable", 0);
            key.SetValue("Compress", 1);
            key.SetValue("DesktopHeight", height);
            key.SetValue("DesktopWidth", width);
            key.SetValue("Disable Full Window Drag", 2);
            key.SetValue("Disable Menu Anims", 4);
            key.SetValue("Disable Themes", 0);
            key.SetValue("Disable Wallpaper", 0);
            key.SetValue("DisplayConnectionBar", 0);
            key.SetValue("Enablecredsspsupport", 0);
            key.SetValue("KeyboardHook", 1);
            key.SetValue("MCSPort", 3389);
            key.SetValue("MRU0", textBoxAddress.Text);
            key.SetValue("RedirectClipboard", 1);
            key.SetValue("RedirectCOMPorts", 0);
            key.SetValue("RedirectDrives", 0);
            key.SetValue("RedirectCOMPorts", 0);
            key.SetValue("RedirectPrinters", 1);
            key.SetValue("RedirectSmartCards", 1);
            key.SetValue("Screen Mode ID", screenMode);
            key.SetValue("ServerName", textBoxAddress.Text);
            key.SetValue("Session Bpp", depth);
            key.SetValue("Span Monitors", 0);
            key.Close();
            Registry.LocalMachine.Flush();
        }

        private void doXen()
        {
            // Same layout as doWeb, under the XEN subkey and with an empty WebSearch value.
            RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\IXVEVO\WBT\USERS\" + user + @"\XEN");
            key.SetValue("WebAddress", textBoxAddress.Text);
            key.SetValue("WebSearch", "");
            key.Close();
            Registry.LocalMachine.Flush();

            if (checkBoxProxy.Checked == false) { setIEproxy(null, null); }
            else
            {
                setIEproxy(textBoxProxyAddr.Text + ":" + textBoxProxyPort.Text, "<local>");
            }
        }

        private void doVDM()
        {
            String server = String.Empty;
            if (textBoxAddress.Text.Length > 0)
            {
                if (textBoxAddress.Text.IndexOf(@"http://") == 0)
                {
                    server = textBoxAddress.Text.Remove(0, 7);
                }
                else if (textBoxAddress.Text.IndexOf(@"https://") == 0)
                {
                    server = textBoxAddress.Text.Remove(0, 8);
                }
                else { server = textBoxAddress.Text; }

                if (checkBoxSecure.Checked == true)
                {
                    server = @"https://" + server;
                }
                else { server = @"http://" + server; }

                server = server.TrimEnd('/');
            }
            // Opens the user's key for writing. If that key does not exist, key is null,
            // CreateSubKey throws, and buttonNext_Click shows the save error.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\IXVEVO\WBT\USERS\" + user, true);
            RegistryKey settingsKey = key.CreateSubKey(@"VDM\settings");
            
            settingsKey.SetValue("brokersURL", "/broker/xml");
            settingsKey.SetValue("ScreenMode", "0");
            settingsKey.SetValue("LogoffMode", "1");
            settingsKey.SetValue("useIEproxy", "false");
            settingsKey.SetValue("autologin", "true");
            settingsKey.SetValue("server", server);
            settingsKey.SetValue("domain", textBoxDomain.Text);
            settingsKey.SetValue("username", textBoxUsername.Text);

            // The password is stored in the form that DecryptString reverses when the dialog next
            // opens.
            settingsKey.SetValue("password", EncryptString(textBoxPassword.Text));
            
            settingsKey.SetValue("proxy", "");
            settingsKey.SetValue("brokerVersion", "2.0");
            Registry.LocalMachine.Flush();
            settingsKey.Close();
            
            key.Close();

            if (checkBoxProxy.Checked == false) { setIEproxy(null, null); }
            else
            {
                setIEproxy(textBoxProxyAddr.Text + ":" + textBoxProxyPort.Text, "<local>");
            }
        }

        /// <summary>
        /// Also wired to the X button, so both ways out return Cancel without saving.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Moves forward until the last remaining page, where the same click saves instead. With
        /// only one page, as for the local type, the first click saves at once.
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            if (tabControlSettings.SelectedIndex < tabControlSettings.TabPages.Count - 1) { tabControlSettings.SelectedIndex++; }
            else
            {
                // Set only by the catch, so a failed save shows the message and leaves the dialog
                // open for another try.
                int failed = 0;
                try
                {
                    switch (broker_type)
                    {
                        case "LOCAL":
                            this.doLocal();
                            break;
                        case "IE":
                            this.doWeb();
                            break;
                        case "RDP":
                            doRDP();
                            break;
                        case "XEN":
                            doXen();
                            break;
                        case "VDM":
                            doVDM();
                            break;
                    }
                }
                catch
                {
                    MessageBox.Show("Error: Cannot save settings to registry", "Unable to save");
                    failed = 1;
                }
                if (failed == 0)
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }

        private void buttonBack_Click(object sender, EventArgs e)
        {
            if (tabControlSettings.SelectedIndex > 0) { tabControlSettings.SelectedIndex--; }
        }

        /// <summary>
        /// Keeps the button captions in step with the page. The last page shows "Finish", and Back
        /// is hidden on the first page.
        /// </summary>
        private void tabControlSettings_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControlSettings.SelectedIndex == tabControlSettings.TabPages.Count - 1)
            {
                buttonNext.Text = "Finish";
            }
            else { buttonNext.Text = "Next >"; }

            if (tabControlSettings.SelectedIndex > 0) { buttonBack.Visible = true; }
            else { buttonBack.Visible = false; }
        }

        /// <summary>
        /// Multiplies each character by its position factor, which starts at 2 and grows by one.
        /// For example "AB" becomes 65×2=130 and 66×3=198. The (char) cast keeps only the low 16
        /// bits, so a product above 65535 wraps and DecryptString then cannot restore that
        /// character.
        /// </summary>
        private string EncryptString(string plainText)
        {
            char[] chars = plainText.ToCharArray();
            int num = 2;
            String encrytedText = String.Empty;
            foreach (char c in chars)
            {
                Char result = (char)(c * num);
                encrytedText = encrytedText + Char.ToString(result);
                num++;
            }

            return encrytedText;
        }

        /// <summary>
        /// Divides each character by the same factors 2, 3, 4, … in order, using integer division.
        /// So 130/2 gives back 65 ('A') and 198/3 gives back 66 ('B'). An empty string gives an
        /// empty string.
        /// </summary>
        private string DecryptString(string encryptedText)
        {
            char[] chars = encryptedText.ToCharArray();
            int num = 2;
            String plainText = String.Empty;
            foreach (char c in chars)
            {
                Char result = (char)(c / num);
                plainText = plainText + Char.ToString(result);
                num++;
            }

            return plainText;
        }

        private void trackBarResolution_ValueChanged(object sender, EventArgs e)
        {
            // Reads the possibly rewritten array. On the last position the label shows "Full
            // Screen", which doRDP takes as full-screen mode.
            labelSizeSelected.Text = resolutions[trackBarResolution.Value];
        }

        /// <summary>
        /// Runs on every change, including the one initProxy causes, so the address and port boxes
        /// are editable only while the proxy is in use.
        /// </summary>
        private void checkBoxProxy_CheckStateChanged(object sender, EventArgs e)
        {
            if (checkBoxProxy.Checked == false)
            {
                textBoxProxyPort.Enabled = false;
                textBoxProxyAddr.Enabled = false;
            }
            else
            {
                textBoxProxyPort.Enabled = true;
                textBoxProxyAddr.Enabled = true;
            }
        }

        private void tabCredential_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Releases the designer container when it was created, then lets the base form dispose its
        /// controls.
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
        /// Builds the controls and adds the four tab pages in the order the RemoveAt calls rely on.
        /// The proxy box starts checked, so initProxy's unchecking fires the change handler. The
        /// slider's designer Value is later clamped by initResolution.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControlSettings = new TabControl();
            this.tabPageDesc = new TabPage();
            this.checkBoxSecure = new CheckBox();
            this.textBoxAddress = new TextBox();
            this.labelAddress = new Label();
            this.labelDesc = new Label();
            this.tabPageExp = new TabPage();
            this.comboBoxColor = new ComboBox();
            this.labelColor = new Label();
            this.labelSizeSelected = new Label();
            this.trackBarResolution = new TrackBar();
            this.labelResolution = new Label();
            this.tabCredential = new TabPage();
            this.labelCredentials = new Label();
            this.textBoxDomain = new TextBox();
            this.labelDomain = new Label();
            this.textBoxPassword = new TextBox();
            this.labelPassword = new Label();
            this.textBoxUsername = new TextBox();
            this.labelUser = new Label();
            this.tabPageProxy = new TabPage();
            this.labelProxyPort = new Label();
            this.textBoxProxyPort = new TextBox();
            this.labelProxyAddress = new Label();
            this.textBoxProxyAddr = new TextBox();
            this.checkBoxProxy = new CheckBox();
            this.buttonNext = new Button();
            this.buttonBack = new Button();
            this.buttonCancel = new Button();
            this.buttonClose = new Button();
            this.labelTitle = new Label();
            this.panelBack = new Panel();
            this.tabControlSettings.SuspendLayout();
            this.tabPageDesc.SuspendLayout();
            this.tabPageExp.SuspendLayout();
            this.tabCredential.SuspendLayout();
            this.tabPageProxy.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlSettings
            // 
            this.tabControlSettings.Controls.Add(this.tabPageDesc);
            this.tabControlSettings.Controls.Add(this.tabPageExp);
            this.tabControlSettings.Controls.Add(this.tabCredential);
            this.tabControlSettings.Controls.Add(this.tabPageProxy);
            this.tabControlSettings.Location = new Point(3, 32);
            this.tabControlSettings.Name = "tabControlSettings";
            this.tabControlSettings.SelectedIndex = 0;
            this.tabControlSettings.Size = new Size(417, 190);
            this.tabControlSettings.TabIndex = 0;
            this.tabControlSettings.SelectedIndexChanged += new EventHandler(this.tabControlSettings_SelectedIndexChanged);
            // 
            // tabPageDesc
            // 
            this.tabPageDesc.BackColor = Color.Navy;
            this.tabPageDesc.Controls.Add(this.checkBoxSecure);
            this.tabPageDesc.Controls.Add(this.textBoxAddress);
            this.tabPageDesc.Controls.Add(this.labelAddress);
            this.tabPageDesc.Controls.Add(this.labelDesc);
            this.tabPageDesc.Location = new Point(4, 25);
            this.tabPageDesc.Name = "tabPageDesc";
            this.tabPageDesc.Size = new Size(409, 161);
            this.tabPageDesc.Text = "Server";
            // 
            // checkBoxSecure
            // 
            this.checkBoxSecure.Checked = true;
            this.checkBoxSecure.CheckState = CheckState.Checked;
            this.checkBoxSecure.ForeColor = Color.White;
            this.checkBoxSecure.Location = new Point(78, 93);
            this.checkBoxSecure.Name = "checkBoxSecure";
            this.checkBoxSecure.Size = new Size(126, 20);
            this.checkBoxSecure.TabIndex = 5;
            this.checkBoxSecure.Text = "Secure / https";
            this.checkBoxSecure.Visible = false;
            // 
            // textBoxAddress
            // 
            this.textBoxAddress.Location = new Point(78, 64);
            this.textBoxAddress.Name = "textBoxAddress";
            this.textBoxAddress.Size = new Size(318, 23);
            this.textBoxAddress.TabIndex = 2;
            // 
            // labelAddress
            // 
            this.labelAddress.ForeColor = Color.White;
            this.labelAddress.Location = new Point(14, 41);
            this.labelAddress.Name = "labelAddress";
            this.labelAddress.Size = new Size(103, 20);
            this.labelAddress.Text = "Server Address:";
            // 
            // labelDesc
            // 
            this.labelDesc.ForeColor = Color.White;
            this.labelDesc.Location = new Point(14, 6);
            this.labelDesc.Name = "labelDesc";
            this.labelDesc.Size = new Size(382, 55);
            this.labelDesc.Text = "[Description]";
            // 
            // tabPageExp
            // 
            this.tabPageExp.BackColor = Color.Navy;
            this.tabPageExp.Controls.Add(this.comboBoxColor);
            this.tabPageExp.Controls.Add(this.labelColor);
            this.tabPageExp.Controls.Add(this.labelSizeSelected);
            this.tabPageExp.Controls.Add(this.trackBarResolution);
            this.tabPageExp.Controls.Add(this.labelResolution);
            this.tabPageExp.Location = new Point(4, 25);
            this.tabPageExp.Name = "tabPageExp";
            this.tabPageExp.Size = new Size(409, 161);
            this.tabPageExp.Text = "Experience";
            // 
            // comboBoxColor
            // 
            this.comboBoxColor.Items.Add("256 Colors");
            this.comboBoxColor.Items.Add("High Color (15 bit)");
            this.comboBoxColor.Items.Add("High Color (16 bit)");
            this.comboBoxColor.Items.Add("True Color (24 bit)");
            this.comboBoxColor.Items.Add("Highest Quality (32 bit)");
            this.comboBoxColor.Location = new Point(103, 78);
            this.comboBoxColor.Name = "comboBoxColor";
            this.comboBoxColor.Size = new Size(162, 23);
            this.comboBoxColor.TabIndex = 5;
            // 
            // labelColor
            // 
            this.labelColor.ForeColor = Color.White;
            this.labelColor.Location = new Point(20, 81);
            this.labelColor.Name = "labelColor";
            this.labelColor.Size = new Size(77, 20);
            this.labelColor.Text = "Color Depth";
            // 
            // labelSizeSelected
            // 
            this.labelSizeSelected.ForeColor = Color.White;
            this.labelSizeSelected.Location = new Point(283, 46);
            this.labelSizeSelected.Name = "labelSizeSelected";
            this.labelSizeSelected.Size = new Size(105, 20);
            this.labelSizeSelected.Text = "Full Screen";
            // 
            // trackBarResolution
            // 
            this.trackBarResolution.BackColor = Color.Navy;
            this.trackBarResolution.Location = new Point(103, 46);
            this.trackBarResolution.Name = "trackBarResolution";
            this.trackBarResolution.Size = new Size(162, 20);
            this.trackBarResolution.TabIndex = 1;
            this.trackBarResolution.Value = 10;
            this.trackBarResolution.ValueChanged += new EventHandler(this.trackBarResolution_ValueChanged);
            // 
            // labelResolution
            // 
            this.labelResolution.ForeColor = Color.White;
            this.labelResolution.Location = new Point(20, 46);
            this.labelResolution.Name = "labelResolution";
            this.labelResolution.Size = new Size(77, 20);
            this.labelResolution.Text = "Resolution";
            // 
            // tabCredential
            // 
            this.tabCredential.BackColor = Color.Navy;
            this.tabCredential.Controls.Add(this.labelCredentials);
            this.tabCredential.Controls.Add(this.textBoxDomain);
            this.tabCredential.Controls.Add(this.labelDomain);
            this.tabCredential.Controls.Add(this.textBoxPassword);
            this.tabCredential.Controls.Add(this.labelPassword);
            this.tabCredential.Controls.Add(this.textBoxUsername);
            this.tabCredential.Controls.Add(this.labelUser);
            this.tabCredential.Location = new Point(4, 25);
            this.tabCredential.Name = "tabCredential";
            this.tabCredential.Size = new Size(409, 161);
            this.tabCredential.Text = "Credentials";
            this.tabCredential.Click += new EventHandler(this.tabCredential_Click);
            // 
            // labelCredentials
            // 
            this.labelCredentials.ForeColor = Color.White;
            this.labelCredentials.Location = new Point(10, 7);
            this.labelCredentials.Name = "labelCredentials";
            this.labelCredentials.Size = new Size(386, 20);
            this.labelCredentials.Text = "Auto-login Credentials:";
            // 
            // textBoxDomain
            // 
            this.textBoxDomain.Location = new Point(99, 90);
            this.textBoxDomain.Name = "textBoxDomain";
            this.textBoxDomain.Size = new Size(297, 23);
            this.textBoxDomain.TabIndex = 17;
            // 
            // labelDomain
            // 
            this.labelDomain.ForeColor = Color.White;
            this.labelDomain.Location = new Point(10, 90);
            this.labelDomain.Name = "labelDomain";
            this.labelDomain.Size = new Size(66, 23);
            this.labelDomain.Text = "Domain";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new Point(99, 65);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new Size(297, 23);
            this.textBoxPassword.TabIndex = 16;
            // 
            // labelPassword
            // 
            this.labelPassword.ForeColor = Color.White;
            this.labelPassword.Location = new Point(10, 65);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new Size(66, 23);
            this.labelPassword.Text = "Password";
            // 
            // textBoxUsername
            // 
            this.textBoxUsername.Location = new Point(99, 40);
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Size = new Size(297, 23);
            this.textBoxUsername.TabIndex = 15;
            // 
            // labelUser
            // 
            this.labelUser.ForeColor = Color.White;
            this.labelUser.Location = new Point(10, 40);
            this.labelUser.Name = "labelUser";
            this.labelUser.Size = new Size(66, 23);
            this.labelUser.Text = "Username";
            // 
            // tabPageProxy
            // 
            this.tabPageProxy.BackColor = Color.Navy;
            this.tabPageProxy.Controls.Add(this.labelProxyPort);
            this.tabPageProxy.Controls.Add(this.textBoxProxyPort);
            this.tabPageProxy.Controls.Add(this.labelProxyAddress);
            this.tabPageProxy.Controls.Add(this.textBoxProxyAddr);
            this.tabPageProxy.Controls.Add(this.checkBoxProxy);
            this.tabPageProxy.Location = new Point(4, 25);
            this.tabPageProxy.Name = "tabPageProxy";
            this.tabPageProxy.Size = new Size(409, 161);
            this.tabPageProxy.Text = "Proxy";
            // 
            // labelProxyPort
            // 
            this.labelProxyPort.ForeColor = Color.White;
            this.labelProxyPort.Location = new Point(269, 67);
            this.labelProxyPort.Name = "labelProxyPort";
            this.labelProxyPort.Size = new Size(35, 20);
            this.labelProxyPort.Text = "Port:";
            // 
            // textBoxProxyPort
            // 
            this.textBoxProxyPort.Location = new Point(307, 64);
            this.textBoxProxyPort.Name = "textBoxProxyPort";
            this.textBoxProxyPort.Size = new Size(76, 23);
            this.textBoxProxyPort.TabIndex = 5;
            // 
            // labelProxyAddress
            // 
            this.labelProxyAddress.ForeColor = Color.White;
            this.labelProxyAddress.Location = new Point(14, 67);
            this.labelProxyAddress.Name = "labelProxyAddress";
            this.labelProxyAddress.Size = new Size(58, 20);
            this.labelProxyAddress.Text = "Address:";
            // 
            // textBoxProxyAddr
            // 
            this.textBoxProxyAddr.Location = new Point(78, 64);
            this.textBoxProxyAddr.Name = "textBoxProxyAddr";
            this.textBoxProxyAddr.Size = new Size(185, 23);
            this.textBoxProxyAddr.TabIndex = 1;
            // 
            // checkBoxProxy
            // 
            this.checkBoxProxy.Checked = true;
            this.checkBoxProxy.CheckState = CheckState.Checked;
            this.checkBoxProxy.ForeColor = Color.White;
            this.checkBoxProxy.Location = new Point(14, 38);
            this.checkBoxProxy.Name = "checkBoxProxy";
            this.checkBoxProxy.Size = new Size(378, 20);
            this.checkBoxProxy.TabIndex = 0;
            this.checkBoxProxy.Text = "Use a proxy server";
            this.checkBoxProxy.CheckStateChanged += new EventHandler(this.checkBoxProxy_CheckStateChanged);
            // 
            // buttonNext
            // 
            this.buttonNext.Location = new Point(348, 224);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new Size(68, 24);
            this.buttonNext.TabIndex = 1;
            this.buttonNext.Text = "Next >";
            this.buttonNext.Click += new EventHandler(this.buttonNext_Click);
            // 
            // buttonBack
            // 
            this.buttonBack.Location = new Point(274, 224);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Size = new Size(68, 24);
            this.buttonBack.TabIndex = 2;
            this.buttonBack.Text = "< Back";
            this.buttonBack.Visible = false;
            this.buttonBack.Click += new EventHandler(this.buttonBack_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new Point(7, 224);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(68, 24);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            this.buttonClose.Location = new Point(396, 6);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(20, 20);
            this.buttonClose.TabIndex = 4;
            this.buttonClose.Text = "X";
            this.buttonClose.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // labelTitle
            // 
            this.labelTitle.BackColor = Color.Navy;
            this.labelTitle.Font = new Font("Arial", 12F, FontStyle.Bold);
            this.labelTitle.ForeColor = Color.White;
            this.labelTitle.Location = new Point(7, 5);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new Size(383, 24);
            this.labelTitle.Text = "Settings";
            // 
            // panelBack
            // 
            this.panelBack.BackColor = Color.Navy;
            this.panelBack.Location = new Point(2, 2);
            this.panelBack.Name = "panelBack";
            this.panelBack.Size = new Size(419, 249);
            // 
            // FormSettings
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = Color.FromArgb(192, 224, 255);
            this.ClientSize = new Size(423, 253);
            this.ControlBox = false;
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonBack);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.tabControlSettings);
            this.Controls.Add(this.panelBack);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSettings";
            this.Text = "Easy Config Settings";
            this.tabControlSettings.ResumeLayout(false);
            this.tabPageDesc.ResumeLayout(false);
            this.tabPageExp.ResumeLayout(false);
            this.tabCredential.ResumeLayout(false);
            this.tabPageProxy.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
