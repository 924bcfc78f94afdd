/*
 * Identifies the device it runs on. Two registry reads return OS build fields. GetUnitType asks
 * the HAL for an SMBIOS string through KernelIoControl and maps the text's prefix to one of the
 * two Units values.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Text;

class CESysInfo
{
	private static int FILE_DEVICE_HAL = 0x00000101;
	private static int FILE_ANY_ACCESS = 0x00000000;
	private static int METHOD_BUFFERED = 0x00000000;
	/// <summary>
	/// Built the same way as the CTL_CODE macro: device type in the high word, access at bit 14,
	/// function 0x901 shifted left by 2, and the buffered method in the low bits.
	/// </summary>
	private static int IOCTL_HAL_GET_SMBIOSDATA=(((FILE_DEVICE_HAL) << 16) | ((FILE_ANY_ACCESS) << 14) | ((0x901) << 2) | (METHOD_BUFFERED));
	public enum Units { t5530, t5540 };
	public const int MAX_BIOS_STR = 64;

	[DllImport("Coredll.dll", EntryPoint = "KernelIoControl")]
	private static extern bool KernelIoControl(int ControlCode, [MarshalAs(UnmanagedType.LPArray)] int[] InBuf, int InBufSize, byte[] OutBuf, int OutBufSize, out int BytesReturned);


	public static string GetMajorOSVer()
	{
		// Returns the "" default when the value is absent. The cast needs the stored value to be a
		// string.
		return (string)Registry.GetValue(
			"HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Control",
			"ImageBuildMajor",
			"");
	}

	public static string GetMinorOSVer()
	{
		return (string)Registry.GetValue(
			"HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Control",
			"ImageBuildBBB",
			"");
	}

	public static Units GetUnitType()
	{
		int[] Smboxstruct = new int[]{0x102, 0, 5, 0};
		int BytesReturned, BytesConverted, BytesUsed;
		byte[] bSmOut = new byte[MAX_BIOS_STR];
		char[] cSmOut = new char[MAX_BIOS_STR];

		// At most MAX_BIOS_STR bytes come back. If nothing is written, the buffer stays zeroed and
		// the prefix test below fails, giving t5530.
		System.Boolean SmOut = KernelIoControl(IOCTL_HAL_GET_SMBIOSDATA, Smboxstruct, 16, bSmOut, MAX_BIOS_STR, out BytesReturned);

		System.Text.Decoder cDecoder = (Encoding.ASCII).GetDecoder();


		cDecoder.Convert(bSmOut, 0, MAX_BIOS_STR, cSmOut, 0, MAX_BIOS_STR, true, out BytesUsed,out BytesConverted, out SmOut);

		// All 64 chars become the string, including trailing NULs, so only the prefix test is
		// meaningful.
		String cString = new string(cSmOut);

		if(cString.StartsWith("786R5")) return Units.t5540;

		return Units.t5530;	// Anything else must be a 5530
	}
}
