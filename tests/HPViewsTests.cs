/*
 * Drives FormLogout over registry values for the current account and its TCMODE. The tests use the
 * programs log to check which client it starts, that another account, desktop mode and an unknown
 * mode start nothing, and that logging off ends the client and posts the logoff command. Each test
 * resets the device, and Dispose clicks Logout on any form still open so that no client process
 * outlives the test.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using HPViews;
using Xunit;

namespace Tests
{
    public class HPViewsTests : IDisposable
    {
        private const string Users = @"HKEY_LOCAL_MACHINE\SOFTWARE\IXVEVO\WBT\USERS";
        private FormLogout form;

        public HPViewsTests()
        {
            Device.Reset();
        }

        public void Dispose()
        {
            if (form != null && !form.IsDisposed)
            {
                // Logout is clicked before Dispose so the client process the form started is ended
                // first.
                Device.Click(form, "buttonLogout_Click");
                form.Dispose();
            }
        }

        private void LogOn(string account, string mode)
        {
            // Current names the logged-on account; TCMODE under that account's key picks the
            // client.
            Device.Set(Users, "Current", account);
            Device.Set(Users + "\\" + account, "TCMODE", mode);
        }

        private string Programs()
        {
            // Each started program is one line ending in a newline, so an empty log means nothing
            // was started.
            return Device.Log("CE_PROGRAMS_LOG");
        }

        [Fact]
        public void WebMode_StartsBrowserOnStoredAddress()
        {
            LogOn("user", "IE");
            Device.Set(Users + @"\user\IE", "WebAddress", "http://intranet.test/");

            form = new FormLogout();

            Assert.True(Device.Until(() => Programs().Length > 0));
            // The stored WebAddress goes after /STP, and /SHP keeps its own value.
            Assert.Equal("iehp.exe ;/KIOSKMODE;/STP:http://intranet.test/;/SHP:www.google.com;\n", Programs());
        }

        [Fact]
        public void ViewMode_HandsItsKeyToTheClient()
        {
            LogOn("user", "VDM");

            form = new FormLogout();

            Assert.True(Device.Until(() => Programs().Length > 0));
            // In VDM mode the client is given the registry path of the account's VDM key.
            Assert.Equal(@"VDMclient.exe HKEY_LOCAL_MACHINE\SOFTWARE\IXVEVO\WBT\USERS\user\VDM" + "\n", Programs());
        }

        [Fact]
        public void OtherAccount_IsLoggedOffAndStartsNothing()
        {
            LogOn("guest", "IE");

            var messages = Device.Answering(() => form = new FormLogout());

            Assert.Contains("wrong account", messages[0]);
            // The wrong account is logged off with the same WM_COMMAND 25 that the Logout button
            // posts.
            Assert.Contains("WM_COMMAND 25", Device.Log("COREDLL_LOG"));
            Assert.True(form.IsDisposed);
            Assert.Equal("", Programs());
        }

        [Fact]
        public void AdministratorInDesktopMode_StartsNothing()
        {
            LogOn("Administrator", "LOCAL");

            var messages = Device.Answering(() => form = new FormLogout());

            Assert.Empty(messages);
            Assert.True(form.IsDisposed);
            // Started as the device starts it, the program ends at once.
            typeof(FormLogout).Assembly.EntryPoint.Invoke(null, null);
            Assert.Equal("", Programs() + Device.Log("COREDLL_LOG"));
        }

        [Fact]
        public void UnknownMode_CannotStart()
        {
            LogOn("user", "ICA");

            var messages = Device.Answering(() => form = new FormLogout());

            Assert.Contains("cannot start the application", messages[0]);
            Assert.Equal("", Programs());
        }

        [Fact]
        public void Logoff_EndsClientAndLogsOff()
        {
            LogOn("user", "RDP");
            Device.Set(@"HKEY_CURRENT_USER\Software\Microsoft\Terminal Server Client\HPThinRDP", "ServerName", "rdp.test");
            form = new FormLogout();
            // The client's process id is kept so the test can check that logoff ended it.
            int client = Device.Field<Process>(form, "process_brokers").Id;
            Assert.True(Device.Until(() => Programs().Length > 0));

            Device.Click(form, "buttonLogout_Click");

            Assert.StartsWith("cetsc.exe HPThinRDP", Programs());
            // GetProcessById throws ArgumentException once no process has that id.
            Assert.Throws<ArgumentException>(() => Process.GetProcessById(client));
            Assert.Contains("PostMessage HHTaskBar WM_COMMAND 25 0", Device.Log("COREDLL_LOG"));
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void ExitedClient_IsStartedAgain()
        {
            LogOn("user", "XEN");
            // An empty WebSearch gives an empty /SHP; XEN mode starts the browser on about:blank.
            Device.Set(Users + @"\user\XEN", "WebSearch", "");
            form = new FormLogout();
            Assert.True(Device.Until(() => Programs().Length > 0));

            Device.Field<Process>(form, "process_brokers").Kill();

            // Three pieces after splitting on newlines means two programs were logged, the first
            // start and the restart after Kill, with no message box between them.
            var messages = Device.Answering(() => Device.Until(() => Programs().Split('\n').Length == 3));
            Assert.Empty(messages);
            Assert.Equal("iehp.exe ;/KIOSKMODE;/STP:about:blank;/SHP:;", Programs().Split('\n')[1]);
        }

        [Fact]
        public void HideEZConfigLogout_HidesButton()
        {
            LogOn("user", "VDM");
            Device.Set(Users, "HideEZConfigLogout", 1);

            form = new FormLogout();
            form.Show();

            Assert.False(Device.Field<Button>(form, "buttonLogout").Visible);
        }
    }
}
