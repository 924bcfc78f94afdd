using System;
using System.Drawing;
using System.Windows.Forms;

namespace CEWizards.Controls
{
	/// <summary>
	/// An etched separator: a dark line above a light one, two pixels high.
	/// </summary>
	public class EtchedLine : Control
	{
		protected override void OnPaint( PaintEventArgs e )
		{
			e.Graphics.DrawLine( SystemPens.ControlDark, 0, 0, Width, 0 );
			e.Graphics.DrawLine( SystemPens.ControlLightLight, 0, 1, Width, 1 );
			base.OnPaint( e );
		}
	}
}
