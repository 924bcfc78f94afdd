using System;
using System.ComponentModel;
using System.Windows.Forms;
using CEWizards;

namespace EasyUpdate
{
	/// <summary>
	/// The add-on update wizard: fetches the add-on index, then shows the add-ons page.
	/// </summary>
	public class EasyUpdateWizard : CEWizards.Wizard
	{
		public BaseStep imagesPage;
		public AddOnsPage addonsPage;
		// While false, Cancel and closing the window are refused.
		public bool bCancellable = true;

		public EasyUpdateWizard()
		{
			this.Text = EasyUpdateResources.STR_APP_TITLE;
			this.Next_Button.Text = EasyUpdateResources.STR_BTN_NEXT;

			InfoBox info = new InfoBox();
			info.Show();
			info.SetInfo( EasyUpdateResources.STR_APP_TITLE, EasyUpdateResources.STR_DOWNLOADING_ADDON_DATA );
			// The box is drawn before the fetch holds this thread (Refresh alone does not paint under Mono).
			Application.DoEvents();
			bool fetched = Server.GetAddOnFile( "AddOns.ini" );
			info.Close();
			if( !fetched )
				MessageBox.Show( EasyUpdateResources.STR_FAILED_INI, EasyUpdateResources.STR_APP_TITLE );

			addonsPage = new AddOnsPage( false );
			CurrentStep = addonsPage;
		}

		protected override void OnClosing( CancelEventArgs e )
		{
			// The install refuses closing until it reaches Done.
			e.Cancel = !bCancellable && (CurrentStep.VisibleButtons & VB.VB_DONE) == 0;
			base.OnClosing( e );
		}
	}
}
