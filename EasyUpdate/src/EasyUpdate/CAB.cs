using System;

namespace EasyUpdate
{
	/// <summary>
	/// One build of an add-on in the index: its version, CAB file name and size in bytes.
	/// </summary>
	public class CAB : IComparable
	{
		public string version = "";
		public string filename = "";
		public int filesize;

		public int CompareTo (object other)
		{
			return AddOn.CompareVersions (version, ((CAB)other).version);
		}
	}
}
