using System;
using System.Collections;
using System.Windows.Forms;

namespace EasyUpdate
{
	/// <summary>
	/// An add-on of the device or of the index: its installed build (LocalVer, "" when it is not
	/// installed), the builds the index offers and the one chosen to install.
	/// </summary>
	public class AddOn : IComparable
	{
		public string Name;
		public string Description;
		public string LocalVer;
		public bool Permanent;
		public bool Remove;
		public ListViewItem item;
		public ArrayList RemoteCabs;
		public CAB SelectedCAB;

		public AddOn ()
		{
			Name = "";
			Description = "";
			LocalVer = "";
			// Check box, name, installed build, size and update columns.
			item = new ListViewItem (new string[]{ "", "", "", "", "" });
			RemoteCabs = new ArrayList ();
		}

		/// <summary>
		/// The newest build of the index: RemoteCabs is sorted newest first.
		/// </summary>
		public CAB LatestCAB
		{
			get { return RemoteCabs.Count > 0 ? (CAB)RemoteCabs[0] : null; }
		}

		/// <summary>
		/// Compares dotted builds part by part as numbers; an empty build is older than any.
		/// </summary>
		public static int CompareVersions (string a, string b)
		{
			if (a.Length == 0 || b.Length == 0)
				return (a.Length > 0 ? 1 : 0) - (b.Length > 0 ? 1 : 0);
			string[] pa = a.Split ('.');
			string[] pb = b.Split ('.');
			for (int i = 0; i < Math.Max (pa.Length, pb.Length); i++) {
				int na = i < pa.Length ? int.Parse (pa[i]) : 0;
				int nb = i < pb.Length ? int.Parse (pb[i]) : 0;
				if (na != nb)
					return na.CompareTo (nb);
			}
			return 0;
		}

		#region IComparable Membres

		public int CompareTo (object other)
		{
			return String.Compare (Name, ((AddOn)other).Name, StringComparison.OrdinalIgnoreCase);
		}

		#endregion
	}
}
