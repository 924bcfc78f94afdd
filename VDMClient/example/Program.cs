using System;
using VDMClient;

namespace VDMClientExample
{
	/// <summary>
	/// Looks for a smart card: prints the name of the reader that holds it, or that none was found.
	/// </summary>
	static class Program
	{
		static int Main()
		{
			SmartCard card = new SmartCard();
			bool found = card.Connect();
			if (found)
				Console.WriteLine("Smart card found in reader: " + card.ReaderName);
			else
				Console.WriteLine("No smart card found.");
			card.Disconnect();
			return found ? 0 : 1;
		}
	}
}
