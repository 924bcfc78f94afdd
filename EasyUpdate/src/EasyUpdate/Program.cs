/*
 * Entry point: runs the EasyUpdate wizard as the main form until it closes.
 */
using System;
using System.Windows.Forms;

using CEWizards;

namespace EasyUpdate
{
	internal static class Program
	{
		[MTAThread]
		static void Main()
		{
			Application.Run( new EasyUpdateWizard() );
		}
		
		
	}
}
