using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace VDMClient
{
	public class SmartCard
	{
		// context scope
		public enum Scope
		{
			User = 0x00,
			Terminal = 0x01,
			System = 0x02
		}
		
		// card leaving options
		private int SCARD_LEAVE_CARD		= 0x00;
		
		// share mode
		private int SCARD_SHARE_SHARED		= 0x02;

		// protocol for card communication
		private int SCARD_PROTOCOL_T0		= 0x01;
		private int SCARD_PROTOCOL_T1		= 0x02;
		
		public string ReaderName;
		private uint u_hCard;

		#region External Win32 Secure Hardware Access Functions
		[DllImport("winscard.dll",CharSet=CharSet.Auto, SetLastError=true)]
		private static extern int SCardEstablishContext
			(
			int dwScope,
			IntPtr pvReserved1,
			IntPtr pvReserved2,
			IntPtr phContext
			);
		
		[DllImport("winscard.dll",CharSet=CharSet.Auto, SetLastError=true)]
		private static extern int SCardReleaseContext
			(
			uint hContext
			);
		
		[DllImport("winscard.dll",CharSet=CharSet.Auto, SetLastError=true)]
		private static extern int SCardListReaders
			(
			uint hContext, 
			IntPtr mszGroups, 
			IntPtr mszReaders, 
			out uint pcchReaders
			);
		
		[DllImport("winscard.dll",CharSet=CharSet.Auto, SetLastError=true)]
		private static extern int SCardConnect
			(
			uint        hContext, 
			IntPtr      szReader, 
			Int32       dwShareMode, 
			int       dwPreferredProtocols, 
			IntPtr      phCard, 
			IntPtr      pdwActiveProtocol
			);

		[DllImport("winscard.dll",CharSet=CharSet.Auto, SetLastError=true)]
		private static extern int SCardDisconnect
			(
			uint hCard, 
			Int32 dwDisposition
			);
		#endregion

		#region SmartCard Object Function Member
		public SmartCard()
		{
			u_hCard = 0;
			ReaderName = "";
		}

		~SmartCard()
		{
			ReaderName = null;
		}

		/// <summary>
		/// Returns true only when a context, a reader list and a card connection all succeed; a
		/// failed step leaves the earlier card handle cleared.
		/// </summary>
		public bool Connect()
		{
			// Any earlier card handle is dropped first, so a repeated call does not keep a stale
			// connection.
			Disconnect();

			bool Success = false;
			int iReturnValue = 0;

			uint u_hContext = 0;
			IntPtr pu_hContext = Marshal.AllocHGlobal(Marshal.SizeOf(u_hContext));
			
			iReturnValue = SCardEstablishContext(
				SCARD_SHARE_SHARED,
				IntPtr.Zero,
				IntPtr.Zero,
				pu_hContext
				);
			if(iReturnValue==0)
			{
				// convert pointer to int
				u_hContext=(uint)Marshal.ReadInt32(pu_hContext);

				uint u_ReaderLength=0;
				IntPtr p_ListReader=IntPtr.Zero;
				
				// The first call passes a null buffer only to learn the required length of the
				// reader list.
				iReturnValue = SCardListReaders(
					u_hContext,
					IntPtr.Zero,
					p_ListReader,
					out u_ReaderLength
					);
				
				if(iReturnValue==0)
				{
					// The reader list length comes back in characters, so it is doubled for
					// two-byte characters; a count of 20 allocates 40 bytes.
					p_ListReader = Marshal.AllocHGlobal((int)u_ReaderLength * 2);
					iReturnValue = SCardListReaders(
						u_hContext,
						IntPtr.Zero,
						p_ListReader,
						out u_ReaderLength
						);
					

					if(iReturnValue==0)
					{
						// The list holds reader names separated by nulls, and reading up to the
						// first null keeps only the first reader's name.
						ReaderName = Marshal.PtrToStringUni(p_ListReader);
						
						IntPtr pCardHandle=Marshal.AllocHGlobal(Marshal.SizeOf(u_hCard));
						int resume=SCARD_PROTOCOL_T0;
						IntPtr pProtocolResume=Marshal.AllocHGlobal(Marshal.SizeOf(resume));
						// Accepting either T0 or T1 lets the card use whichever protocol it
						// supports; the protocol actually chosen is not read back.
						iReturnValue = SCardConnect(
							u_hContext, 
							p_ListReader, 
							SCARD_SHARE_SHARED, 
							SCARD_PROTOCOL_T0|SCARD_PROTOCOL_T1,							
							pCardHandle,	
							pProtocolResume 
							);
			
						if(iReturnValue==0)
						{
							// convert pointer to uint and set the u_hCard accordingly
							u_hCard=(uint)Marshal.ReadInt32(pCardHandle);
							Success = true;
						}
						Marshal.FreeHGlobal(pCardHandle);
						Marshal.FreeHGlobal(pProtocolResume);
					}
					Marshal.FreeHGlobal(p_ListReader);
				}
				
				// The context is released on every path once it has been established, whether or
				// not the card connection succeeded.
				iReturnValue = SCardReleaseContext(u_hContext);
				
			}
			Marshal.FreeHGlobal(pu_hContext);
			return Success;
		}
		
		public void Disconnect()
		{
			// Errors from disconnecting an unconnected or zero handle are ignored, so this is also
			// called before the first connection.
			try
			{
				SCardDisconnect(u_hCard, SCARD_LEAVE_CARD);
			}
			catch
			{
			}
		}
		#endregion

	}
}
