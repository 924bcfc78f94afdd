/*
 * Shows a borderless 48-pixel form holding one logoff button in the bottom-right corner of the
 * primary screen, and launches a client program chosen from the current user's registry settings.
 * The constructor runs init, which reads the user name and mode from the registry. It then closes
 * at once, logs off a wrong account, or starts the client. Every 2000 ms the timer tick restarts
 * that process if it has exited, until the button stops the timer, kills the process and posts the
 * logoff message.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices; // for messaging
using Microsoft.Win32;

using System.Diagnostics;

namespace HPViews
{
    public partial class FormLogout : Form
    {

        [DllImport("coredll.dll")]
        private static extern IntPtr FindWindow(String lpClassName, String lpWindowName);
        [DllImport("coredll.dll")]
        private static extern bool PostMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Message id passed to PostMessage in do_system_logout; the command id goes in wParam.
        /// </summary>
        static uint WM_COMMAND = 0x0111;

        /// <summary>
        /// Null until init reaches the user branch; the timer and button handlers both read it.
        /// </summary>
        Process process_brokers;
        public FormLogout()
        {
            process_brokers = null;
            InitializeComponent();

            init();
        }

        private void init()
        {
            Rectangle r = getCurrentResolution();
            // Subtracting the button size from the screen bounds places the form so the 48x48
            // button ends flush at the corner, e.g. an 800x480 screen gives (752, 432).
            Point p = new Point(r.Width - buttonLogout.Size.Width, r.Height - buttonLogout.Size.Height);
            // Without a manual start position the form would ignore Location.
            StartPosition = FormStartPosition.Manual;
            Location = p;
            RegistryKey regkey;
            String strCurrentUser;
            try
            {
                regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\IXVEVO\WBT\USERS");
                strCurrentUser = regkey.GetValue("Current", "").ToString();
                try
                {
                    // The cast throws if the value is not stored as an int; the inner catch then
                    // keeps the button visible and lets init go on.
                    int HideEZConfig = (int)regkey.GetValue("HideEZConfigLogout", 0);
                    if (HideEZConfig == 1)
                        buttonLogout.Visible = false;
                }
                catch { }
                RegistryKey curuserkey = regkey.OpenSubKey(strCurrentUser);
                String TCMode;
                // Mode defaults to LOCAL when the user key has no TCMODE value.
                TCMode = curuserkey.GetValue("TCMODE", "LOCAL").ToString();
                curuserkey.Close();
                regkey.Close();


                if ((TCMode == "LOCAL") && (strCurrentUser.ToLower() == "administrator"))
                { //admin mode, we don't start anything, and just close
                    // Closing from within the constructor leaves a disposed form, which Program
                    // checks before running it.
                    Close();
                    return;
                }
                // ToLower makes the check case-insensitive, so "USER" also passes.
                if (strCurrentUser.ToLower() != "user")
                {
                    MessageBox.Show("IXVEVO Easy Config uses the account \"User\" to launch the connection.\n\nThis unit is currently logged in as \"" + strCurrentUser + "\" account.\n\nTo use the connection established in IXVEVO Easy Config, please click 'OK' button to log off.", "IXVEVO Easy Config - wrong account", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                    do_system_logout();
                    Close();
                }
                else
                {
                    // The mode checks below are separate ifs; a mode matching none leaves FileName
                    // unset, so Start throws and the outer catch shows its message with that empty
                    // name.
                    process_brokers = new Process();
                    if (TCMode == "VDM")
                    {
                        process_brokers.StartInfo.FileName = @"VDMclient.exe";
                        // The whole registry path is wrapped in double quotes so it arrives as one
                        // argument.
                        process_brokers.StartInfo.Arguments = @"""HKEY_LOCAL_MACHINE\SOFTWARE\IXVEVO\WBT\USERS\" + strCurrentUser + "\\VDM" + @"""";
                    }
                    if (TCMode == "IE")
                    {
                        regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\IXVEVO\WBT\USERS\" + strCurrentUser + "\\IE");
                        string strAddress = regkey.GetValue("WebAddress", "www.homepage.example").ToString();
                        string strSearchAddress = regkey.GetValue("WebSearch", "www.google.com").ToString();
                        process_brokers.StartInfo.FileName = "iehp.exe";
                        // Arguments are semicolon-separated switches with the start and search
                        // addresses appended as read.
                        process_brokers.StartInfo.Arguments = ";/KIOSKMODE;/STP:" + strAddress + ";/SHP:" + strSearchAddress + ";";
                        regkey.Close();
                    }
                    if (TCMode == "XEN")
                    {
                        regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\IXVEVO\WBT\USERS\" + strCurrentUser + "\\XEN");
                        string strAddress = regkey.GetValue("WebAddress", "about:blank").ToString();
                        string strSearchAddress = regkey.GetValue("WebSearch", "").ToString();
                        process_brokers.StartInfo.FileName = "iehp.exe";
                        process_brokers.StartInfo.Arguments = ";/KIOSKMODE;/STP:" + strAddress + ";/SHP:" + strSearchAddress + ";";
                        regkey.Close();
                    }

                    if (TCMode == "RDP")
                    {
                        // RDP settings come from the current user's hive, not the per-user IXVEVO
                        // key; the server name read here is not passed on.
                        regkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Terminal Server Client\HPThinRDP");
                        string strServerName = regkey.GetValue("ServerName", "").ToString();
                        process_brokers.StartInfo.FileName = "cetsc.exe";
                        process_brokers.StartInfo.Arguments = "HPThinRDP";
                        regkey.Close();
                    }
                    process_brokers.Start();
                    // The timer is enabled only after a successful Start, so the tick handler
                    // always has a started process.
                    timerBrokers.Enabled = true;
                }
            }
            catch
            {
                // Any failure in init, including a missing registry key, lands here; the file name
                // is shown only if the process object exists.
                MessageBox.Show("IXVEVO Easy Config cannot start the application: " + (process_brokers != null ? process_brokers.StartInfo.FileName : "") + ".\nPlease make sure that the application is properly installed.", "IXVEVO Easy Config");
            }
        }

        private void do_system_logout()
        {
            IntPtr hWnd = FindWindow("HHTaskBar", null);
            // If no window of that class exists, nothing is posted and logoff does nothing.
            if (hWnd.Equals(IntPtr.Zero))
            {
                return;
            }

            // PostMessage queues the command and returns without waiting for it to be handled.
            PostMessage(hWnd, WM_COMMAND, (IntPtr)25, IntPtr.Zero);
        }

        private void buttonLogout_Click(object sender, EventArgs e)
        {
            // Stopping the timer first keeps a tick from restarting the process while it is being
            // killed.
            timerBrokers.Enabled = false;
            try
            {
                // The HasExited guard skips Kill on a finished process; any exception is swallowed
                // so logoff still proceeds.
                if ((process_brokers != null) && (process_brokers.HasExited == false))
                {
                    process_brokers.Kill();
                    process_brokers.WaitForExit();
                    process_brokers.Close();
                }}
            catch { }
            do_system_logout();
            Close();
        }

        private Rectangle getCurrentResolution()
        {
            Screen screen = Screen.PrimaryScreen;
            return screen.Bounds;
        }

        private void timerBrokers_Tick(object sender, EventArgs e)
        {
            try
            {
                // A restart reuses the same StartInfo, so the same client comes back with the same
                // arguments.
                if (process_brokers.HasExited == true)
                {
                    process_brokers.Start();
                }
            }
            catch (Exception exp)
            {
                // An error shows a message box but leaves the timer running.
                MessageBox.Show("Error: " + exp.Message);
            }
        }
    }
}
