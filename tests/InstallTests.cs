/*
 * Takes the wizard past the add-ons page: the builds chosen in the Details picker, the space shown
 * for them, the store growth on Next, the licence page and the install run. The constructor puts a
 * small file for each cab named in the index into the server folder so the install page can
 * download them. Choose sets up a mixed selection of install, update and removal that the licence
 * and install tests share.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CEWizards;
using EasyUpdate;
using Xunit;

namespace Tests
{
    [Collection("update server")]
    public class InstallTests : WizardTests
    {
        public InstallTests(UpdateServer server) : base(server)
        {
            foreach (string cab in new[] { "vdm29.cab", "vdm210.cab", "rdp.cab", "eu.cab" })
                File.WriteAllText(Path.Combine(server.Folder, cab), "CAB " + cab);
        }

        /// <summary>Details on the add-on's row, with build choice number pick taken in the picker.</summary>
        private void Pick(string name, int pick)
        {
            // Clearing first leaves this row as the only selection, the one Details acts on.
            List.SelectedIndices.Clear();
            Row(name).item.Selected = true;
            // The picker opened by Details is answered by setting its build list and pressing OK.
            Device.Answering(() => Device.Click(wizard.addonsPage, "btnDetails_Click"), picker =>
            {
                // Index 0 chooses no build, as the picker test shows; the other indexes used are
                // explained at each call.
                Device.Field<ListBox>(picker, "listBuilds").SelectedIndex = pick;
                Device.Click(picker, "btnOK_Click");
            });
        }

        /// <summary>vdm client updated to 2.10 and EasyUpdate to 1.1 through Details, RDP checked, media player cleared.</summary>
        private void Choose()
        {
            // Index 2 selects build 2.10 here, as the summary in Licence_NeedsAcceptanceBeforeNext
            // expects.
            Pick("vdm client", 2);
            Row("RDP").item.Checked = true;
            // Index 1 selects build 1.1, the only EasyUpdate build offered.
            Pick("ixvevo easyupdate", 1);
            Row("media player").item.Checked = false;
        }

        private void Next()
        {
            wizard.Next_Button.PerformClick();
        }

        [Fact]
        public void Picker_SetsChosenBuildAndNoneRemovesButPermanentHasNoNone()
        {
            Start();

            // Index 3 selects the older 2.9 build, which keeps the add-on installed.
            Pick("vdm client", 3);
            Assert.Equal("2.9", Row("vdm client").SelectedCAB.version);
            Assert.False(Row("vdm client").Remove);

            Pick("vdm client", 0);
            Assert.Null(Row("vdm client").SelectedCAB);
            Assert.True(Row("vdm client").Remove);
            Assert.False(Row("vdm client").item.Checked);

            // The permanent add-on can be left with no build but is never marked for removal.
            Pick("ixvevo easyupdate", 0);
            Assert.Null(Row("ixvevo easyupdate").SelectedCAB);
            Assert.False(Row("ixvevo easyupdate").Remove);
        }

        [Fact]
        public void Details_OlderBuildOfNewAddOn_SetsSpaceRequired()
        {
            // 4194304 bytes shows as 4 MB and 314573 as 0.3 MB; 50 minus 0.3 leaves 49.7.
            Offer("[RDP]\nversion=5.0\nfile=rdp.cab\nsize=4194304\n\n[RDP]\nversion=4.0\nfile=rdp4.cab\nsize=314573\n");
            Start();
            Row("RDP").item.Checked = true;
            Assert.Equal("4", Page<Label>("lblSpaceReq").Text);

            Pick("RDP", 2);

            Assert.Equal("0.3", Page<Label>("lblSpaceReq").Text);
            Assert.Equal("49.7", Page<Label>("lblSpaceAfter").Text);
        }

        [Fact]
        public void Next_GrowsStoreByHalfAgainTheLargestCab()
        {
            Start();
            Pick("vdm client", 2);
            Row("RDP").item.Checked = true;

            Next();

            string[] change = Device.Log("COREDLL_LOG").Split(' ');
            // The largest cab is 3145728 bytes. Half again is 4718592, which at 4096 per unit is
            // 1152, the expected gap between the logged fifth and third fields.
            Assert.Equal((3145728 * 3 / 2) / 4096, int.Parse(change[4]) - int.Parse(change[2]));
            Assert.IsType<AddOnEULAPage>(wizard.CurrentStep);
        }

        [Fact]
        public void Licence_NeedsAcceptanceBeforeNext()
        {
            Start();
            Choose();
            Next();

            // Reject starts checked, so Next is hidden when the licence page opens.
            Assert.False(wizard.Next_Button.Visible);
            Page<RadioButton>("rbAccept").Checked = true;
            Assert.True(wizard.Next_Button.Visible);
            Next();

            Assert.IsType<InstallAddOnsPage>(wizard.CurrentStep);
            Assert.Equal(EasyUpdateResources.STR_BTN_PROCEED, wizard.Next_Button.Text);
            // Each group sits under its heading, with CRLF line ends and each add-on tab-indented
            // with its chosen build; removals carry no build.
            Assert.Equal("These addons will be installed:\r\n\tRDP (Build 5.0)\r\n\r\n" +
                "These addons will be updated:\r\n\tixvevo easyupdate (Build 1.1)\r\n\tvdm client (Build 2.10)\r\n\r\n" +
                "These addons will be removed:\r\n\tmedia player", Page<TextBox>("txtSummary").Text);
        }

        [Fact]
        public void Install_RunsRemovalsAndInstallsWithEasyUpdateLast()
        {
            Start();
            Choose();
            Next();
            Page<RadioButton>("rbAccept").Checked = true;
            Next();

            // The Done button is found now, before it is shown, so the test can wait for it later.
            Button done = wizard.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<Button>()).Single(b => b.Text == "Done");
            // Next is now the Proceed button, which starts the install.
            Next();
            wizard.Close();
            // Closing during the install is refused, and the wizard stays visible.
            Assert.True(wizard.Visible);
            Assert.True(Device.Until(() => done.Visible));

            Assert.Equal(new[]
            {
                "hpunload.exe AddOn media player",
                @"wceload.exe /noui \temp\rdp.cab (CAB present)",
                @"wceload.exe /noui \temp\vdm210.cab (CAB present)",
                @"wceload.exe /noui \temp\eu.cab (CAB present)",
                "",
            }, Device.Log("CE_PROGRAMS_LOG").Split('\n'));
            // Downloaded cabs are deleted from /temp after installing.
            Assert.Empty(Directory.GetFiles("/temp", "*.cab"));
            ProgressBar bar = Page<ProgressBar>("pbarAddOns");
            Assert.Equal(bar.Maximum, bar.Value);
            Assert.Equal(EasyUpdateResources.STR_DONE, Page<Label>("lblProgress").Text);
            done.PerformClick();
            Assert.True(wizard.IsDisposed);
        }

        [Fact]
        public void UnitType_FollowsSmbiosData()
        {
            // The unit type follows the SMBIOS string: with the second word the unit is that
            // model, and without it the other.
            Environment.SetEnvironmentVariable("COREDLL_SMBIOS", "786R5 t5540");
            Assert.Equal(CESysInfo.Units.t5540, CESysInfo.GetUnitType());
            Environment.SetEnvironmentVariable("COREDLL_SMBIOS", "786R3");
            Assert.Equal(CESysInfo.Units.t5530, CESysInfo.GetUnitType());
        }

        [Fact]
        public void Images_SortByNameWithoutCase()
        {
            var images = new[] { "beta", "Gamma", "alpha" }.Select(n => new EasyUpdate.Image { Name = n }).ToArray();

            // Array.Sort uses Image's own comparison, which must ignore case; an ordinal compare
            // would put Gamma first.
            Array.Sort(images);

            Assert.Equal(new[] { "alpha", "beta", "Gamma" }, images.Select(i => i.Name));
        }
    }
}
