/*
 * Shows the add-on licence with accept and reject choices and keeps Next hidden until accept is
 * checked. Next passes the same add-on list on to a new install page and relabels the button,
 * while Back returns to the wizard's stored add-ons page.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using CEWizards;

namespace EasyUpdate
{
	/// <summary>
	/// The licence of the chosen add-ons: Next shows only once it is accepted.
	/// </summary>
	public class AddOnEULAPage : CEWizards.BaseStep
	{
		/// <summary>
		/// The add-on list received from the previous page, passed on unchanged to
		/// InstallAddOnsPage when Next is taken.
		/// </summary>
		private ArrayList alAddOns;
		private TextBox txtEULA;
		private RadioButton rbAccept;
		private RadioButton rbReject;

		public AddOnEULAPage( ArrayList AddOns )
		{
			alAddOns = AddOns;

			PictureBox pboxBanner = new PictureBox();
			pboxBanner.Dock = DockStyle.Top;
			pboxBanner.Height = 27;
			pboxBanner.SizeMode = PictureBoxSizeMode.StretchImage;
			pboxBanner.Image = EasyUpdateResources.hpbar3;
			txtEULA = new TextBox();
			txtEULA.Multiline = true;
			txtEULA.ReadOnly = true;
			txtEULA.ScrollBars = ScrollBars.Vertical;
			txtEULA.Text = EasyUpdateResources.STR_EULA_ADDONS;
			txtEULA.SetBounds( 16, 36, 609, 290 );
			rbAccept = new RadioButton();
			rbAccept.Text = EasyUpdateResources.STR_EULA_ACCEPT;
			rbAccept.SetBounds( 16, 334, 609, 24 );
			// Only accept is wired. The two radio buttons share this page as parent, so checking
			// reject unchecks accept, which raises this same handler.
			rbAccept.CheckedChanged += new EventHandler( rbAccept_CheckedChanged );
			rbReject = new RadioButton();
			rbReject.Text = EasyUpdateResources.STR_EULA_REJECT;
			rbReject.SetBounds( 16, 362, 609, 24 );
			// Reject starts checked, so the page opens with Next hidden, matching the mask set
			// below.
			rbReject.Checked = true;

			this.Controls.AddRange( new Control[]{ txtEULA, rbAccept, rbReject, pboxBanner } );
			this.BackColor = Color.White;
			this.Size = new Size( 640, 400 );
			SideLogoVisible = false;
			WizardBorder = FormBorderStyle.FixedDialog;
			VisibleButtons = VB.VB_BACK | VB.VB_CANCEL;
		}

		private void rbAccept_CheckedChanged( object sender, EventArgs e )
		{
			if( rbAccept.Checked )
				VisibleButtons |= VB.VB_NEXT;
			else
				VisibleButtons &= ~VB.VB_NEXT;
			// Called after every change so that the new VisibleButtons mask takes effect on the
			// wizard's buttons.
			ShowButtons();
		}

		protected override void OnNext()
		{
			// Refuses Next while reject is checked, even if the button is somehow pressed.
			if( !rbAccept.Checked )
				return;
			Wizard.CurrentStep = new InstallAddOnsPage( alAddOns );
			Wizard.Next_Button.Text = EasyUpdateResources.STR_BTN_PROCEED;
		}

		protected override void OnBack()
		{
			// Returns to the wizard's existing add-ons page rather than a new one, so its state
			// remains; the cast requires the host wizard to be an EasyUpdateWizard.
			Wizard.CurrentStep = ((EasyUpdateWizard)Wizard).addonsPage;
		}
	}
}
