/*
 * Holds an image file's name, description, filename, size and a two-cell list row, and sorts
 * images by name ignoring case.
 */
using System;
using System.Windows.Forms;

namespace EasyUpdate
{
	public class Image : IComparable
	{
		public string Name;
		public string Description;
		public string Filename;
		public int Filesize;
		public ListViewItem item;
    
		public Image ()
		{
			Name = "";
			Description = "";
			Filename = "";
			Filesize = 0;
			item = new ListViewItem (new string[]{ "", "" });
		}

		#region IComparable Membres

		public int CompareTo (object other)
		{
			// Lowercasing both names makes "Photo" and "photo" compare equal; a null or non-Image
			// argument throws.
			return Name.ToLower ().CompareTo (((Image)other).Name.ToLower ());
		}

		#endregion
	}
}
