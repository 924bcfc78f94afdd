using System;

namespace CEWizards
{
	/// <summary>
	/// The buttons of the wizard's row that a step shows.
	/// </summary>
	[Flags]
	public enum VB
	{
		VB_BACK = 1,
		VB_NEXT = 2,
		VB_CANCEL = 4,
		VB_HELP = 8,
		VB_DONE = 16,
	}
}
