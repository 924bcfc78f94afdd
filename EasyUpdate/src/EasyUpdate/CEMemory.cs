using System;
using System.Runtime.InteropServices;

namespace EasyUpdate
{
	/// <summary>
	/// The division of the device's memory between the object store and program RAM.
	/// </summary>
	internal static class CEMemory
	{
		[DllImport("coredll.dll")]
		private static extern bool GetSystemMemoryDivision( out int StorePages, out int RamPages, out int PageSize );
		[DllImport("coredll.dll")]
		private static extern int SetSystemMemoryDivision( int StorePages );

		/// <summary>
		/// Grows the object store by bytes, rounded up to whole pages.
		/// </summary>
		public static void ExpandStore( int bytes )
		{
			int storePages, ramPages, pageSize;
			if( GetSystemMemoryDivision( out storePages, out ramPages, out pageSize ) )
				SetSystemMemoryDivision( storePages + (bytes + pageSize - 1) / pageSize );
		}
	}
}
