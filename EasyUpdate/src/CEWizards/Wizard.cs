using System;
using System.Drawing;
using System.Windows.Forms;

namespace CEWizards
{
	/// <summary>
	/// The wizard's window: the current step above a row of buttons Back, Next, Cancel, Help
	/// and Done, of which only the step's VisibleButtons show.
	/// </summary>
	public class Wizard : Form
	{
		public Button Next_Button;
		private Button Back_Button;
		private Button Cancel_Button;
		private Button Help_Button;
		private Button Done_Button;
		private Panel panelStep;
		private BaseStep step;

		public Wizard()
		{
			FlowLayoutPanel row = new FlowLayoutPanel();
			row.Dock = DockStyle.Bottom;
			row.Height = 36;
			row.FlowDirection = FlowDirection.RightToLeft;
			Done_Button = AddButton( row, "Done", new EventHandler( Close_Click ) );
			Help_Button = AddButton( row, "Help", new EventHandler( Help_Click ) );
			Cancel_Button = AddButton( row, "Cancel", new EventHandler( Close_Click ) );
			Next_Button = AddButton( row, "Next >", new EventHandler( Next_Click ) );
			Back_Button = AddButton( row, "< Back", new EventHandler( Back_Click ) );

			panelStep = new Panel();
			panelStep.Dock = DockStyle.Fill;
			this.Controls.Add( panelStep );
			this.Controls.Add( row );
			this.ClientSize = new Size( 640, 436 );
			this.StartPosition = FormStartPosition.CenterScreen;
		}

		private static Button AddButton( FlowLayoutPanel row, string text, EventHandler click )
		{
			Button b = new Button();
			b.Text = text;
			b.Click += click;
			row.Controls.Add( b );
			return b;
		}

		/// <summary>
		/// The step on show; setting it shows the new step in place of the one before.
		/// </summary>
		public BaseStep CurrentStep
		{
			get { return step; }
			set
			{
				panelStep.Controls.Clear();
				step = value;
				step.Wizard = this;
				panelStep.Controls.Add( step );
				this.FormBorderStyle = step.WizardBorder;
				ShowButtons( step.VisibleButtons );
			}
		}

		internal void ShowButtons( VB buttons )
		{
			Back_Button.Visible = (buttons & VB.VB_BACK) != 0;
			Next_Button.Visible = (buttons & VB.VB_NEXT) != 0;
			Cancel_Button.Visible = (buttons & VB.VB_CANCEL) != 0;
			Help_Button.Visible = (buttons & VB.VB_HELP) != 0;
			Done_Button.Visible = (buttons & VB.VB_DONE) != 0;
		}

		private void Back_Click( object sender, EventArgs e )
		{
			step.Back();
		}

		private void Next_Click( object sender, EventArgs e )
		{
			step.Next();
		}

		// Cancel and Done.
		private void Close_Click( object sender, EventArgs e )
		{
			Close();
		}

		// Help does what the step's own ? button does.
		private void Help_Click( object sender, EventArgs e )
		{
			Button help = step.Controls["btnHelp"] as Button;
			if( help != null )
				help.PerformClick();
		}
	}
}
