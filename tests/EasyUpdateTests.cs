/*
 * Runs the update wizard against a local HTTP server process that serves a per-test AddOns.ini,
 * and checks the add-ons page. The tests cover which rows it lists, how repeated index sections
 * merge, how checking and unchecking rows changes sizes, colours and Next, and what happens when
 * the index cannot be fetched. UpdateServer is shared by every class in the "update server"
 * collection, so one process serves them all. WizardTests resets the device, writes the server's
 * URL into the registry, installs three add-ons and offers a four-section index before each test
 * calls Start.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using CEWizards;
using EasyUpdate;
using Xunit;

namespace Tests
{
    /// <summary>The update server stand-in over a folder of the tests' own.</summary>
    public sealed class UpdateServer : IDisposable
    {
        /// <summary>
        /// Offer writes AddOns.ini into this folder for the server to return.
        /// </summary>
        public readonly string Folder = Path.Combine(Device.World, "server");
        public readonly string Url;
        private readonly Process server;

        public UpdateServer()
        {
            Directory.CreateDirectory(Folder);
            // A listener bound to port 0 gets a free port from the system; the port is read back
            // and the listener stopped so the server process can bind to it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            // Serves Folder on the loopback interface only; output is redirected so it does not
            // reach the test console.
            server = Process.Start(new ProcessStartInfo("python3", "-m http.server " + port + " --bind 127.0.0.1 --directory " + Folder)
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
            });
            // The fixture fails unless Device.Until sees a request to Url succeed; a WebException,
            // as while the server is still starting, counts as not ready.
            Assert.True(Device.Until(() =>
            {
                try { new WebClient().DownloadString(Url); return true; }
                catch (WebException) { return false; }
            }));
        }

        public void Dispose()
        {
            // xUnit disposes a collection fixture after the collection's last test, so the server
            // outlives every test that shares it.
            server.Kill();
        }
    }

    /// <summary>
    /// Binds the name used by [Collection("update server")] to the UpdateServer fixture; xUnit runs
    /// the tests of one collection one after another.
    /// </summary>
    [CollectionDefinition("update server")]
    public class UpdateServerCollection : ICollectionFixture<UpdateServer> { }

    /// <summary>The wizard on a device with three add-ons installed and an index of four sections.</summary>
    public abstract class WizardTests : IDisposable
    {
        /// <summary>
        /// Each add-on's registry key is this prefix followed by its name.
        /// </summary>
        private const string Apps = @"HKEY_LOCAL_MACHINE\SOFTWARE\Apps\AddOn ";
        protected readonly UpdateServer server;
        protected EasyUpdateWizard wizard;

        protected WizardTests(UpdateServer server)
        {
            this.server = server;
            Device.Reset();
            // 52428800 bytes of free disk is 50 MB, the figure the space labels start from:
            // checking the 1 MB RDP cab leaves 49.
            Environment.SetEnvironmentVariable("COREDLL_FREE_DISK", "52428800");
            Device.Set(@"HKEY_LOCAL_MACHINE\SOFTWARE\IXVEVO\EasyUpdate", "ServerURL", server.Url);
            Install("VDM Client", "2.9", 0);
            // Only this add-on is permanent; PermanentAddOn_StaysChecked and the picker test rely
            // on that.
            Install("IXVEVO EasyUpdate", "1.0", 1);
            Install("Media Player", "3.0", 0);
            // VDM Client is offered twice, as 2.9 and 2.10, and RDP is offered though not
            // installed. Media Player is installed but not offered, so its row has no cab and no
            // size.
            Offer("[VDM Client]\ndescription=View client\nversion=2.9\nfile=vdm29.cab\nsize=2097152\n\n" +
                "[VDM Client]\nversion=2.10\nfile=vdm210.cab\nsize=3145728\n\n" +
                "[RDP]\ndescription=Remote desktop\nversion=5.0\nfile=rdp.cab\nsize=1048576\n\n" +
                "[IXVEVO EasyUpdate]\nversion=1.1\nfile=eu.cab\nsize=524288\n");
        }

        public void Dispose()
        {
            if (wizard != null)
            {
                // Marks the wizard cancellable before disposing it, whatever step the test left it
                // on.
                wizard.bCancellable = true;
                wizard.Dispose();
            }
        }

        protected static void Install(string name, string build, int permanent)
        {
            // Instl 1 marks the add-on as installed; Build is the version shown in the row's build
            // column.
            Device.Set(Apps + name, "Instl", 1);
            Device.Set(Apps + name, "Build", build);
            Device.Set(Apps + name, "Permanent", permanent);
        }

        protected void Offer(string ini)
        {
            File.WriteAllText(Path.Combine(server.Folder, "AddOns.ini"), ini);
        }

        protected void Start()
        {
            wizard = new EasyUpdateWizard();
            wizard.Show();
        }

        protected ListView List
        {
            // Reads the private listAddOns field of the wizard's add-ons page by name.
            get { return Device.Field<ListView>(wizard.addonsPage, "listAddOns"); }
        }

        protected AddOn Row(string name)
        {
            // Each row's Tag holds its AddOn. Names compare without case, and Single throws unless
            // exactly one row matches, so a duplicated row fails the test.
            return List.Items.Cast<ListViewItem>().Select(i => (AddOn)i.Tag)
                .Single(a => a.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        protected T Page<T>(string control)
        {
            // Reads a named private field of whatever step is current, so the caller must know
            // which page is showing.
            return Device.Field<T>(wizard.CurrentStep, control);
        }
    }

    [Collection("update server")]
    public class AddOnsPageTests : WizardTests
    {
        public AddOnsPageTests(UpdateServer server) : base(server) { }

        private static string[] Columns(ListViewItem item)
        {
            // Skip(1) drops SubItems[0], the item's own Text, leaving the visible columns after
            // it.
            return item.SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(1).Select(s => s.Text).ToArray();
        }

        [Fact]
        public void Start_ListsInstalledAndOfferedAddOns()
        {
            Start();

            Assert.Same(wizard.addonsPage, wizard.CurrentStep);
            // Installed add-ons are listed in lower case, and RDP keeps the index's case. 0.5 MB
            // is the 524288-byte cab, and 3 MB is the 3145728-byte 2.10 cab, the newest VDM Client
            // build.
            Assert.Equal(new[]
            {
                "ixvevo easyupdate|1.0|0.5 MB|Yes",
                "media player|3.0||",
                "RDP||1 MB|Yes",
                "vdm client|2.9|3 MB|Yes",
            }, List.Items.Cast<ListViewItem>().Select(i => string.Join("|", Columns(i))));
        }

        [Fact]
        public void RepeatedSections_MergeIntoInstalledAddOnNewestFirst()
        {
            Start();

            AddOn vdm = Row("vdm client");
            // 2.10 must come before 2.9, an order that a plain string compare would reverse.
            Assert.Equal(new[] { "2.10", "2.9" }, vdm.RemoteCabs.Cast<CAB>().Select(c => c.version));
            Assert.Same(vdm.RemoteCabs[0], vdm.LatestCAB);
            // The description comes from the first VDM Client section; the second has none.
            Assert.Equal("View client", vdm.Description);
            // Media Player is installed but absent from the index, so it has no cab.
            Assert.Null(Row("media player").LatestCAB);
        }

        [Fact]
        public void IndexWithoutBlankLines_EndingInHeader_KeepsEverySection()
        {
            // No blank lines separate the sections, and the last line is a bare header; both
            // sections that have fields must still be read.
            Offer("[VDM Client]\nversion=2.10\nfile=vdm210.cab\nsize=3145728\n" +
                "[RDP]\nversion=5.0\nfile=rdp.cab\nsize=1048576\n[Media Player]");

            Start();

            Assert.Equal("2.10", Row("vdm client").LatestCAB.version);
            Assert.Equal("RDP||1 MB|Yes", string.Join("|", Columns(Row("RDP").item)));
        }

        [Fact]
        public void CheckingNewAddOn_AddsItsSizeAndShowsNext()
        {
            Start();
            Assert.False(wizard.Next_Button.Visible);

            // Checking a row that is not installed selects its newest cab.
            Row("RDP").item.Checked = true;

            Assert.Same(Row("RDP").LatestCAB, Row("RDP").SelectedCAB);
            Assert.Equal(Color.LightGreen, Row("RDP").item.BackColor);
            // 1 MB required out of 50 MB free leaves 49.
            Assert.Equal("1", Page<Label>("lblSpaceReq").Text);
            Assert.Equal("49", Page<Label>("lblSpaceAfter").Text);
            Assert.True(wizard.Next_Button.Visible);
        }

        [Fact]
        public void UncheckingInstalledAddOn_MarksItForRemoval()
        {
            Start();

            Row("vdm client").item.Checked = false;

            Assert.True(Row("vdm client").Remove);
            Assert.Equal(Color.LightPink, Row("vdm client").item.BackColor);
            Assert.True(wizard.Next_Button.Visible);
        }

        [Fact]
        public void PermanentAddOn_StaysChecked()
        {
            Start();

            Row("ixvevo easyupdate").item.Checked = false;

            // The row must come back checked under Device.Until, as the page restores a permanent
            // add-on after it is unchecked.
            Assert.True(Device.Until(() => Row("ixvevo easyupdate").item.Checked));
            Assert.False(Row("ixvevo easyupdate").Remove);
        }

        [Fact]
        public void NoSpaceLeft_TurnsSpaceAfterRed()
        {
            // With only 1 MB free, unchecking VDM Client must not turn the label red, but
            // re-checking it and adding RDP must.
            Environment.SetEnvironmentVariable("COREDLL_FREE_DISK", "1048576");
            Start();

            Row("vdm client").item.Checked = false;
            Assert.NotEqual(Color.Red, Page<Label>("lblSpaceAfter").ForeColor);
            Row("vdm client").item.Checked = true;
            Row("RDP").item.Checked = true;

            Assert.Equal(Color.Red, Page<Label>("lblSpaceAfter").ForeColor);
        }

        [Fact]
        public void IndexNotFetched_SaysSoAndListsInstalledOnly()
        {
            // A stale index left in /temp must not be used when the download fails: no Stale row
            // may appear.
            File.WriteAllText("/temp/AddOns.ini", "[Stale]\nversion=1\n");
            // The URL points at a folder the server lacks, so the index download fails.
            Device.Set(@"HKEY_LOCAL_MACHINE\SOFTWARE\IXVEVO\EasyUpdate", "ServerURL", server.Url + "missing/");

            var messages = Device.Answering(Start);

            // Exactly one message box is shown, its text joining the app title and the
            // failed-index message.
            Assert.Equal(EasyUpdateResources.STR_APP_TITLE + ": " + EasyUpdateResources.STR_FAILED_INI, messages.Single());
            Assert.Equal(new[] { "ixvevo easyupdate", "media player", "vdm client" },
                List.Items.Cast<ListViewItem>().Select(i => ((AddOn)i.Tag).Name));
        }
    }
}
