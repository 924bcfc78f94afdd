using System;
using System.IO;
using System.Net;
using Microsoft.Win32;

namespace EasyUpdate
{
	/// <summary>
	/// The update server, whose base address is the ServerURL value of
	/// HKEY_LOCAL_MACHINE\SOFTWARE\IXVEVO\EasyUpdate.
	/// </summary>
	internal static class Server
	{
		/// <summary>
		/// Downloads name from the server into \temp\; false, and no file, when that fails.
		/// </summary>
		public static bool GetAddOnFile( string name )
		{
			string local = "\\temp\\" + name;
			try {
				string url = (string)Registry.GetValue( "HKEY_LOCAL_MACHINE\\SOFTWARE\\IXVEVO\\EasyUpdate", "ServerURL", null );
				using( WebClient client = new WebClient() ) {
					client.DownloadFile( new Uri( new Uri( url ), name ), local );
				}
				return true;
			}
			catch( Exception ) {
				File.Delete( local );
				return false;
			}
		}
	}
}
