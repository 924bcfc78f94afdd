/*
 * Lets the user choose which build of one add-on to keep or install, in a fixed-size modal dialog.
 * The constructor lists None unless the add-on is permanent, then the installed build if there is
 * one, then each build of the index, and selects the choice in force. Three lists share one index:
 * the list box text, the choice string and the CAB for each row. OK copies the pair at the
 * selected row into selection and m_CAB.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace EasyUpdate
{
	/// <summary>
	/// Picks the build of one add-on: None (not for a permanent add-on), the installed build, or a
	/// build of the index. On OK, selection holds "None" or the chosen build, and m_CAB the CAB to
	/// install (null for none).
	/// </summary>
	public class AddOnBuildPicker : Form
	{
		public string selection;
		public CAB m_CAB;

		private ListBox listBuilds;
		/// <summary>
		/// Row i of listBuilds, selections and cabs describe the same choice, so rows must be added
		/// only through AddChoice to keep the three lists aligned.
		/// </summary>
		private ArrayList selections = new ArrayList();
		private ArrayList cabs = new ArrayList();

		public AddOnBuildPicker( AddOn addon )
		{
			Label lblDesc = new Label();
			lblDesc.Text = EasyUpdateResources.STR_BUILDPICKER_PAGE_DESC1 + " " + addon.Name + ". " + EasyUpdateResources.STR_BUILDPICKER_PAGE_DESC2;
			lblDesc.SetBounds( 8, 8, 304, 44 );
			listBuilds = new ListBox();
			listBuilds.SetBounds( 8, 56, 304, 120 );
			Button btnOK = new Button();
			btnOK.Text = "OK";
			btnOK.SetBounds( 156, 184, 75, 23 );
			btnOK.Click += new EventHandler( btnOK_Click );
			Button btnCancel = new Button();
			btnCancel.Text = "Cancel";
			btnCancel.SetBounds( 237, 184, 75, 23 );
			btnCancel.DialogResult = DialogResult.Cancel;

			this.Controls.AddRange( new Control[]{ lblDesc, listBuilds, btnOK, btnCancel } );
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.ClientSize = new Size( 320, 215 );
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = addon.Name;

			if( !addon.Permanent )
				AddChoice( EasyUpdateResources.STR_NONE, "None", null );
			// The installed row carries a null CAB: keeping the installed build leaves nothing to
			// install.
			if( addon.LocalVer.Length > 0 )
				AddChoice( addon.LocalVer + " (" + EasyUpdateResources.STR_CURRENTLY_INSTALLED + ")", addon.LocalVer, null );
			foreach( CAB cab in addon.RemoteCabs ) {
				string text = EasyUpdateResources.STR_BUILD + " " + cab.version;
				// A build of the index that equals the installed one is still offered, with its
				// CAB, as a reinstall.
				if( cab.version == addon.LocalVer )
					text += " (" + EasyUpdateResources.STR_REINSTALL + ")";
				AddChoice( text, cab.version, cab );
			}

			// The choice in force is selected first.
			if( addon.SelectedCAB != null )
				listBuilds.SelectedIndex = cabs.IndexOf( addon.SelectedCAB );
			else
				listBuilds.SelectedIndex = selections.IndexOf( addon.LocalVer.Length > 0 && !addon.Remove ? addon.LocalVer : "None" );
		}

		private void AddChoice( string text, string choice, CAB cab )
		{
			listBuilds.Items.Add( text );
			selections.Add( choice );
			cabs.Add( cab );
		}

		private void btnOK_Click( object sender, EventArgs e )
		{
			int i = listBuilds.SelectedIndex;
			// With no row selected, OK does nothing and the dialog stays open.
			if( i < 0 )
				return;
			selection = (string)selections[i];
			m_CAB = (CAB)cabs[i];
			this.DialogResult = DialogResult.OK;
		}
	}
}
