/*
 * Exercises the configuration utility, covering the main window's mode list, the settings wizard
 * for each client and the end dialog, and checks the registry values each choice writes. The
 * constructor makes Administrator the current account and gives user VDM mode, with the IE add-on
 * installed and VDM not, then builds the main form. Save walks one whole save through the main
 * window, the settings dialog and the end dialog. Finish presses Next until the settings dialog is
 * disposed or has a DialogResult of OK.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using HPViews;
using JalveLia;
using Xunit;

namespace Tests
{
    public class JalveLiaTests : IDisposable
    {
        private const string Users = @"HKEY_LOCAL_MACHINE\SOFTWARE\IXVEVO\WBT\USERS";
        private const string User = Users + @"\user";
        private const string Rdp = @"HKEY_CURRENT_USER\Software\Microsoft\Terminal Server Client\HPThinRDP";
        private FormHPviewOption main;

        public JalveLiaTests()
        {
            Device.Reset();
            Device.Set(Users, "Current", "Administrator");
            // An Administrator value of 1 gives this account the right the program checks when it
            // starts.
            Device.Set(Users + @"\Administrator", "Administrator", 1);
            Device.Set(User, "TCMODE", "VDM");
            Device.Set(@"HKEY_LOCAL_MACHINE\SOFTWARE\Apps\AddOn Internet Explorer", "Instl", 1);
            // Instl 0 marks the VDM add-on as not installed, so its mode button is disabled even
            // while checked.
            Device.Set(@"HKEY_LOCAL_MACHINE\SOFTWARE\Apps\AddOn VDM Client", "Instl", 0);
            Device.Set(@"HKEY_LOCAL_MACHINE\SOFTWARE\IXVEVO\WBT\Shell\Startup", "Keep", 1);
            main = new FormHPviewOption();
        }

        public void Dispose()
        {
            main.Dispose();
        }

        private T Control<T>(object form, string name)
        {
            // Controls are read from private fields by name.
            return Device.Field<T>(form, name);
        }

        private FormSettings Settings(string mode)
        {
            // Each call builds a new dialog, so a later call shows what an earlier one wrote.
            return new FormSettings(mode, "user", main, "description");
        }

        /// <summary>Next > until the last tab, then Finish.</summary>
        private static void Finish(Form settings)
        {
            // Stops once Finish has set DialogResult to OK or the dialog has been disposed.
            while (!settings.IsDisposed && settings.DialogResult != DialogResult.OK)
                Device.Click(settings, "buttonNext_Click");
        }

        /// <summary>
        /// Next on the main window for the mode of button, the settings finished (with address, where
        /// given), the end dialog answered.
        /// </summary>
        private void Save(string button, DialogResult logOff, string address = null)
        {
            main.Show();
            Control<RadioButton>(main, button).Checked = true;
            // Each dialog opened from linkLabelNext reaches this handler. The settings dialog is
            // filled and finished, and any other dialog, the end dialog, gets the log-off answer.
            Device.Answering(() => Device.Click(main, "linkLabelNext_Click"), dialog =>
            {
                if (dialog is FormSettings)
                {
                    if (address != null)
                        Control<TextBox>(dialog, "textBoxAddress").Text = address;
                    Finish(dialog);
                }
                else
                    dialog.DialogResult = logOff;
            });
        }

        [Fact]
        public void Load_ShowsStoredModeAndInstalledModesAndEnablesAccount()
        {
            Device.Set(User, "AccountDisabled", 1);

            main.Show();

            // The label shows the name for the stored TCMODE, VDM.
            Assert.Equal("VMware View Appliance", Control<Label>(main, "labelCurrentMode").Text);
            Assert.True(Control<RadioButton>(main, "radioButtonVDM").Checked);
            Assert.False(Control<RadioButton>(main, "radioButtonVDM").Enabled);
            Assert.True(Control<RadioButton>(main, "radioButtonIE").Enabled);
            // Loading the form sets AccountDisabled back to 0.
            Assert.Equal(0, Device.Get(User, "AccountDisabled"));
        }

        [Fact]
        public void WebApplianceSaved_HPViewsStartsItsAddress()
        {
            Device.Set(User + @"\IE", "WebAddress", "http://old.test/");

            // Yes in the end dialog logs off, which appears as WM_COMMAND 25 in the device log.
            Save("radioButtonIE", DialogResult.Yes, "http://portal.test/");

            Assert.Equal("IE", Device.Get(User, "TCMODE"));
            // Web mode puts HPviews.exe in the shell's startup entry, turns kiosk on and logs the
            // user on automatically.
            Assert.Equal("HPviews.exe", Device.Get(@"HKEY_LOCAL_MACHINE\SOFTWARE\IXVEVO\WBT\Shell\Startup\01", "Application"));
            Assert.Equal(1, Device.Get(@"HKEY_LOCAL_MACHINE\SOFTWARE\IXVEVO\WBT\ConnectionAdministrator2", "Kiosk"));
            Assert.Equal("user", Device.Get(@"HKEY_LOCAL_MACHINE\SOFTWARE\IXVEVO\WBT", "AutologonAccount"));
            Assert.Contains("WM_COMMAND 25", Device.Log("COREDLL_LOG"));

            // The logon side then runs as the user and must start the browser on the newly saved
            // address, not the old one.
            Device.Set(Users, "Current", "user");
            using (FormLogout logon = new FormLogout())
            {
                Assert.True(Device.Until(() => Device.Log("CE_PROGRAMS_LOG").Length > 0));
                Assert.Contains("/STP:http://portal.test/;", Device.Log("CE_PROGRAMS_LOG"));
                Device.Click(logon, "buttonLogout_Click");
            }
        }

        [Fact]
        public void DesktopSaved_RestoresDesktopKeysWithoutLoggingOff()
        {
            // Web mode is saved first so that the desktop save has a kiosk setting, autologon and
            // a startup entry to undo.
            Save("radioButtonIE", DialogResult.No);

            Save("radioButtonLocal", DialogResult.No);

            Assert.Equal("LOCAL", Device.Get(User, "TCMODE"));
            Assert.Equal("Administrator", Device.Get(@"HKEY_LOCAL_MACHINE\SOFTWARE\IXVEVO\WBT", "AutologonAccount"));
            Assert.Equal(0, Device.Get(@"HKEY_LOCAL_MACHINE\SOFTWARE\IXVEVO\WBT\ConnectionAdministrator2", "Kiosk"));
            Assert.Null(Device.Get(@"HKEY_LOCAL_MACHINE\SOFTWARE\IXVEVO\WBT\Shell\Startup\01", "Application"));
            // No is answered both times, so nothing reaches the device log and there is no logoff.
            Assert.Equal("", Device.Log("COREDLL_LOG"));
        }

        [Fact]
        public void ViewSettings_NormaliseUrlAndReadPasswordBack()
        {
            Device.Set(User + @"\VDM", "Keep", 1);
            FormSettings settings = Settings("VDM");
            // The stored server is expected as http, matching the cleared secure box, with the
            // trailing slash dropped.
            Control<TextBox>(settings, "textBoxAddress").Text = "https://view.test/";
            Control<CheckBox>(settings, "checkBoxSecure").Checked = false;
            Control<TextBox>(settings, "textBoxUsername").Text = "kiosk";
            Control<TextBox>(settings, "textBoxPassword").Text = "s3cret!";

            Finish(settings);

            Assert.Equal("http://view.test", Device.Get(User + @"\VDM\settings", "server"));
            // The password is not stored as typed, yet a new dialog shows it again, so the form
            // reverses what it wrote.
            Assert.NotEqual("s3cret!", Device.Get(User + @"\VDM\settings", "password"));
            FormSettings again = Settings("VDM");
            Assert.Equal("s3cret!", Control<TextBox>(again, "textBoxPassword").Text);
            Assert.Equal("kiosk", Control<TextBox>(again, "textBoxUsername").Text);
            Assert.False(Control<CheckBox>(again, "checkBoxSecure").Checked);
        }

        [Fact]
        public void RdpSettings_WriteResolutionAndDepthAndReadThemBack()
        {
            FormSettings settings = Settings("RDP");
            Control<TextBox>(settings, "textBoxAddress").Text = "rdp.test";
            TrackBar resolution = Control<TrackBar>(settings, "trackBarResolution");
            // With no RDP key yet, the slider still ends at the list's Full Screen entry.
            resolution.Value = resolution.Maximum - 1;
            resolution.Value = resolution.Maximum;
            Assert.Equal("Full Screen", Control<Label>(settings, "labelSizeSelected").Text);
            // Position 1 stands for 800 by 600, as the stored width and height show.
            resolution.Value = 1;
            // Colour entry 2 is written as 16 bits per pixel.
            Control<ComboBox>(settings, "comboBoxColor").SelectedIndex = 2;

            Finish(settings);

            Assert.Equal(800, Device.Get(Rdp, "DesktopWidth"));
            Assert.Equal(600, Device.Get(Rdp, "DesktopHeight"));
            Assert.Equal(16, Device.Get(Rdp, "Session Bpp"));
            // Screen Mode ID is 1 for this choice, which is not Full Screen.
            Assert.Equal(1, Device.Get(Rdp, "Screen Mode ID"));
            FormSettings again = Settings("RDP");
            // Reading back maps 800 by 600 to slider position 1 and 16 bits to entry 2.
            Assert.Equal(1, Control<TrackBar>(again, "trackBarResolution").Value);
            Assert.Equal(2, Control<ComboBox>(again, "comboBoxColor").SelectedIndex);
        }

        [Fact]
        public void Proxy_IsWrittenThroughTheUtilityAndReadBack()
        {
            // The proxy is set from a XEN dialog and read back from an IE one, so both modes share
            // one proxy setting.
            FormSettings settings = Settings("XEN");
            Control<CheckBox>(settings, "checkBoxProxy").Checked = true;
            Control<TextBox>(settings, "textBoxProxyAddr").Text = "proxy.test";
            Control<TextBox>(settings, "textBoxProxyPort").Text = "3128";
            Finish(settings);

            FormSettings again = Settings("IE");
            Assert.True(Control<CheckBox>(again, "checkBoxProxy").Checked);
            Assert.Equal("proxy.test", Control<TextBox>(again, "textBoxProxyAddr").Text);
            Assert.Equal("3128", Control<TextBox>(again, "textBoxProxyPort").Text);

            // Clearing the box and finishing again must turn the proxy off for the next dialog.
            Control<CheckBox>(again, "checkBoxProxy").Checked = false;
            Finish(again);
            Assert.False(Control<CheckBox>(Settings("IE"), "checkBoxProxy").Checked);
        }

        [Fact]
        public void NonAdministrator_IsRefused()
        {
            Device.Set(Users, "Current", "user");
            Device.Set(User, "AccountDisabled", 1);

            // Runs the entry point as the device does, so the right is checked before the main
            // form exists.
            var messages = Device.Answering(() => typeof(FormHPviewOption).Assembly.EntryPoint.Invoke(null, null));

            Assert.StartsWith("Permission denied: You must have administrator's right", messages.Single());
            // The form's Load, which enables the account, never ran.
            Assert.Equal(1, Device.Get(User, "AccountDisabled"));
        }

        [Fact]
        public void NextAndBack_MoveThroughTheTabs()
        {
            FormSettings settings = Settings("VDM");
            TabControl tabs = Control<TabControl>(settings, "tabControlSettings");
            Button next = Control<Button>(settings, "buttonNext");
            settings.Show();

            // Next on the first tab moves to the second and shows Back.
            Device.Click(settings, "buttonNext_Click");
            Assert.Equal(1, tabs.SelectedIndex);
            Assert.True(Control<Button>(settings, "buttonBack").Visible);
            // On the last tab Next reads Finish, and Back restores Next >.
            Device.Click(settings, "buttonNext_Click");
            Assert.Equal("Finish", next.Text);
            Device.Click(settings, "buttonBack_Click");
            Assert.Equal(1, tabs.SelectedIndex);
            Assert.Equal("Next >", next.Text);
            // Cancel gives DialogResult Cancel and writes nothing, so no server value exists.
            Device.Click(settings, "buttonCancel_Click");
            Assert.Equal(DialogResult.Cancel, settings.DialogResult);
            Assert.Null(Device.Get(User + @"\VDM\settings", "server"));
        }
    }
}
