/*
 * A wizard step that lists the chosen add-on changes and, on Next, carries them out on a worker
 * thread. Removals run hpunload.exe. Installs and updates fetch the CAB through
 * Server.GetAddOnFile and then run wceload.exe on it from \temp. The constructor counts one
 * progress unit per removal and two per download-plus-install, which becomes the bar's Maximum,
 * and the worker advances the same count. The worker reaches the controls only through
 * SetProgressText and SetProgressBar, which marshal onto the UI thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;

using Microsoft.Win32;
using System.Windows.Forms;
using System.Collections;
using CEWizards;

namespace EasyUpdate
{
	public class InstallAddOnsPage : CEWizards.BaseStep
	{
		private delegate void SetProgressTextDelegate( string text );
		private delegate void SetProgressBarDelegate( int actions );
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.ProgressBar pbarAddOns;
		private System.Windows.Forms.Label lblProgress;
		private System.Windows.Forms.Label lblInstallAddonsDesc;
		private System.Windows.Forms.TextBox txtSummary;
		private System.Windows.Forms.PictureBox pboxBanner;
		private System.Windows.Forms.Button btnHelp;

		/// <summary>
		/// Shared by the constructor and the worker thread, which reorders the list in place.
		/// </summary>
		private System.Collections.ArrayList alAddOns;
		/// <summary>
		/// Banner drag state: isDrag is set on mouse down and cleared on mouse up. DragStart holds
		/// the grab point within the banner.
		/// </summary>
		private bool isDrag;
		private Point DragStart;
		private Point DragEnd;

		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.pbarAddOns = new System.Windows.Forms.ProgressBar();
            this.lblProgress = new System.Windows.Forms.Label();
            this.lblInstallAddonsDesc = new System.Windows.Forms.Label();
            this.txtSummary = new System.Windows.Forms.TextBox();
            this.pboxBanner = new System.Windows.Forms.PictureBox();
            this.btnHelp = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pbarAddOns
            // 
            this.pbarAddOns.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pbarAddOns.Location = new System.Drawing.Point(16, 328);
            this.pbarAddOns.Name = "pbarAddOns";
            this.pbarAddOns.Size = new System.Drawing.Size(609, 20);
            // 
            // lblProgress
            // 
            this.lblProgress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblProgress.Location = new System.Drawing.Point(16, 295);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(300, 20);
            // 
            // lblInstallAddonsDesc
            // 
            this.lblInstallAddonsDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInstallAddonsDesc.Location = new System.Drawing.Point(16, 30);
            this.lblInstallAddonsDesc.Name = "lblInstallAddonsDesc";
            this.lblInstallAddonsDesc.Size = new System.Drawing.Size(609, 30);
            // 
            // txtSummary
            // 
            this.txtSummary.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSummary.BackColor = System.Drawing.SystemColors.Control;
            this.txtSummary.Location = new System.Drawing.Point(16, 63);
            this.txtSummary.Multiline = true;
            this.txtSummary.Name = "txtSummary";
            this.txtSummary.ReadOnly = true;
            this.txtSummary.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtSummary.Size = new System.Drawing.Size(609, 217);
            this.txtSummary.TabIndex = 11;
            // 
            // pboxBanner
            // 
            this.pboxBanner.Dock = System.Windows.Forms.DockStyle.Top;
            this.pboxBanner.Location = new System.Drawing.Point(0, 0);
            this.pboxBanner.Name = "pboxBanner";
            this.pboxBanner.Size = new System.Drawing.Size(640, 27);
            this.pboxBanner.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pboxBanner.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pboxBanner_MouseMove);
            this.pboxBanner.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pboxBanner_MouseDown);
            this.pboxBanner.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pboxBanner_MouseUp);
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(617, 3);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(20, 20);
            this.btnHelp.TabIndex = 24;
            this.btnHelp.Text = "?";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // InstallAddOnsPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.pboxBanner);
			this.Controls.Add(this.txtSummary);
			this.Controls.Add(this.lblInstallAddonsDesc);
			this.Controls.Add(this.pbarAddOns);
			this.Controls.Add(this.lblProgress);
			this.Name = "InstallAddOnsPage";
            this.Size = new System.Drawing.Size(640, 400);
            this.ResumeLayout(false);

		}

		public InstallAddOnsPage(ArrayList AddOns)
		{
			// 
			// Required for Windows Form Designer support
			// 
			InitializeComponent();

			// Custom Initializations
			SideLogoVisible = false;
			VisibleButtons = (VB.VB_BACK | VB.VB_NEXT | VB.VB_CANCEL | VB.VB_HELP);
			WizardBorder = FormBorderStyle.FixedDialog;

			lblInstallAddonsDesc.Text = EasyUpdateResources.STR_INSTALL_ADDONS_PAGE_DESCRIPTION;
			pboxBanner.Image = EasyUpdateResources.hpbar3;

			alAddOns = AddOns;

			string installList = "";
			string upgradeList = "";
			string removeList = "";
			int addonCount = 0;
			// Remove takes priority, so a removed add-on is never also installed. An empty
			// LocalVer means the add-on is not installed, which puts it in the install list rather
			// than the update list. Add-ons with neither Remove set nor a selected CAB add
			// nothing.
			for( int i = 0; i < alAddOns.Count; i++ ) {

				AddOn ao = (AddOn)alAddOns[i];

				if( ao.Remove ) {
					removeList += "\r\n\t" + ao.Name;
					addonCount ++;
				}
				else if( ao.SelectedCAB != null ) {
					if( ao.LocalVer.Length == 0 ) {
						installList += "\r\n\t" + ao.Name + " (" + EasyUpdateResources.STR_BUILD + " " + ao.SelectedCAB.version + ")";
					}
					else {
						upgradeList += "\r\n\t" + ao.Name + " (" + EasyUpdateResources.STR_BUILD + " " + ao.SelectedCAB.version + ")";
					}
					
					addonCount += 2;	// Download and Install
				}
			}

			// Example: one removal and two installs give Maximum = 1 + 2 + 2 = 5, matching the
			// steps the worker reports.
			pbarAddOns.Maximum = addonCount;

			// Each heading is appended only when its list is non-empty. Blank lines separate the
			// sections.
			if( installList.Length > 0 ) {
				this.txtSummary.Text += "These addons will be installed:" +
					installList + "\r\n\r\n";
			}
			if( upgradeList.Length > 0 ) {
				this.txtSummary.Text += "These addons will be updated:" +
					upgradeList + "\r\n\r\n";
			}
			if( removeList.Length > 0 ) {
				this.txtSummary.Text += "These addons will be removed:" +
					removeList;
			}
		}

		protected override void OnBack()
		{
			// Returns to the add-ons page and restores the Next label that this step may have
			// changed.
			Wizard.CurrentStep = ((EasyUpdateWizard)Wizard).addonsPage;
			Wizard.Next_Button.Text = EasyUpdateResources.STR_BTN_NEXT;
		}
        
		/// <summary>
		/// Disables cancel and hides every button and the control box, so the user cannot leave
		/// while the worker runs. The worker brings back Done itself.
		/// </summary>
		protected override void OnNext()
		{
			((EasyUpdateWizard)(Wizard)).bCancellable = false;
			VisibleButtons = 0;
			ShowButtons();
			Wizard.ControlBox = false;

			new Thread( new ThreadStart( InstallAddonsThread ) ).Start();
		}

		private void SetProgressText( string text )
		{
			// BeginInvoke queues the call on the UI thread and returns at once, so the worker
			// never waits for the UI.
			if( this.InvokeRequired ) {
				BeginInvoke (new SetProgressTextDelegate(SetProgressText), new object[]{text} );

				return;
			}

			lblProgress.Text = text;
		}

		private void SetProgressBar( int actions )
		{
			if( this.InvokeRequired ) {
				BeginInvoke (new SetProgressBarDelegate(SetProgressBar), new object[]{actions} );

				return;
			}

			pbarAddOns.Value = actions;
		}

		private void InstallAddonsThread()
		{
			int actions = 0;

			//
			// Find the EasyUpdate addon.  Need to install this one last since it may
			// cause the program to exit after installation
			//
			for( int i = 0; i < alAddOns.Count; i++ ) {
				// Any case: Mono's registry gives installed add-ons' names in lower case.
				if( ((AddOn)alAddOns[i]).Name.Equals("IXVEVO EasyUpdate", StringComparison.OrdinalIgnoreCase) ) {
					AddOn ao = (AddOn)alAddOns[i];
					// Only the first match is moved. The break stops the loop so the shifted
					// indices are not revisited.
					alAddOns.RemoveAt(i);
					alAddOns.Add(ao);
					break;
				}
			}

			for( int i = 0; i < alAddOns.Count; i++ ) {
				AddOn ao = (AddOn)alAddOns[i];
				if( ao.Remove ) {
					SetProgressText( EasyUpdateResources.STR_ADDON_REMOVING + ao.Name );
					System.Diagnostics.Process hpunload = new System.Diagnostics.Process();
					// The whole "AddOn <name>" argument is quoted. WaitForExit makes removals run
					// one at a time.
					hpunload.StartInfo = new System.Diagnostics.ProcessStartInfo("hpunload.exe", "\"AddOn " + ao.Name + "\"");
					hpunload.Start();
					hpunload.WaitForExit();
					hpunload.Dispose();

					actions ++;
				}
				else if( ao.SelectedCAB != null ) {

					// A name containing a path, invalid characters, "." or ".." is skipped. Its
					// two steps are still counted, so the bar still reaches Maximum.
					if( !IsPlainFileName( ao.SelectedCAB.filename ) ) {
						actions += 2;
						SetProgressBar( actions );
						continue;
					}

					SetProgressText( EasyUpdateResources.STR_ADDON_DOWNLOADING + ao.Name );
					Server.GetAddOnFile( ao.SelectedCAB.filename );

					actions ++;
					SetProgressBar( actions );

					if( ao.LocalVer.Length == 0 ) {
						SetProgressText( EasyUpdateResources.STR_ADDON_INSTALLING + ao.Name );
					}
					else {
						SetProgressText( EasyUpdateResources.STR_ADDON_UPDATING + ao.Name );
					}

					System.Diagnostics.Process wceload = new System.Diagnostics.Process();
					// The CAB is read from \temp and installed with /noui. The path is quoted so
					// names with spaces stay one argument.
					wceload.StartInfo = new System.Diagnostics.ProcessStartInfo("wceload.exe", "/noui \"\\temp\\" + ao.SelectedCAB.filename + "\"");
					wceload.Start();
					wceload.WaitForExit();
					wceload.Dispose();
				
					// Delete the addon file, try 10 times
					for( int j = 0; j < 10; j++ ) {
						try {
							File.Delete( "\\temp\\" + ao.SelectedCAB.filename );
						}
						catch( Exception ) {
							Thread.Sleep( 500 );
							continue;
						}
						break;
					}

					actions ++;
				}
				// Runs for every add-on. Entries with nothing to do re-report the unchanged count.
				SetProgressBar( actions );
			}

			SetProgressText( EasyUpdateResources.STR_DONE );
			// Offers only Done once every add-on has been processed.
			VisibleButtons = VB.VB_DONE;
			ShowButtons();
		}

		private static bool IsPlainFileName( string name )
		{
			// Example: "app.cab" passes. "sub\app.cab" fails, and so do null, empty, "." and "..".
			return name != null && name.Length > 0
				&& name != "." && name != ".."
				&& name.IndexOfAny( Path.GetInvalidFileNameChars() ) < 0
				&& Path.GetFileName( name ) == name;
		}

		private void pboxBanner_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			isDrag = true;
			DragStart.X = e.X;
			DragStart.Y = e.Y;
		}

		private void pboxBanner_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if( isDrag ) {
				DragEnd.X = e.X;
				DragEnd.Y = e.Y;
				// The event coordinates are relative to the banner, which moves with the window.
				// Each move therefore adds only the pointer's offset from the grab point.
				Point p = Wizard.Location;
				p.X += DragEnd.X - DragStart.X;
				p.Y += DragEnd.Y - DragStart.Y;
				Wizard.Location = p;
			}
		}

		private void pboxBanner_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			isDrag = false;
		}

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.MessageBox.Show(EasyUpdateResources.STR_HELP, 
				EasyUpdateResources.STR_HELP_TITLE,
				System.Windows.Forms.MessageBoxButtons.OK,
				System.Windows.Forms.MessageBoxIcon.None,
				System.Windows.Forms.MessageBoxDefaultButton.Button1);
		}

	}
}
