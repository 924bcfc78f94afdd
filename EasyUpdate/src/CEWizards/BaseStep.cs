using System;
using System.Windows.Forms;

namespace CEWizards
{
	/// <summary>
	/// One page of a wizard. The wizard that shows it runs OnNext and OnBack from its Next and
	/// Back buttons, shows the buttons named by VisibleButtons and takes WizardBorder as its
	/// border while the page shows.
	/// </summary>
	public class BaseStep : UserControl
	{
		public VB VisibleButtons;
		public bool SideLogoVisible;
		public FormBorderStyle WizardBorder = FormBorderStyle.FixedDialog;
		public Wizard Wizard;

		/// <summary>
		/// Shows the wizard's buttons that VisibleButtons names; a worker thread may call it.
		/// </summary>
		public void ShowButtons()
		{
			if( Wizard == null )
				return;
			if( Wizard.InvokeRequired ) {
				Wizard.BeginInvoke( new MethodInvoker( ShowButtons ) );
				return;
			}
			Wizard.ShowButtons( VisibleButtons );
		}

		protected virtual void OnNext()
		{
		}

		protected virtual void OnBack()
		{
		}

		internal void Next()
		{
			OnNext();
		}

		internal void Back()
		{
			OnBack();
		}
	}
}
