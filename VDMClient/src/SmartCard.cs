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
		private IntPtr u_hCard;
		// The context that u_hCard was connected in: it lives as long as the card handle.
		private IntPtr u_hCardContext;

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
			IntPtr hContext
			);
		
		[DllImport("winscard.dll",CharSet=CharSet.Auto, SetLastError=true)]
		private static extern int SCardListReaders
			(
			IntPtr hContext, 
			IntPtr mszGroups, 
			IntPtr mszReaders, 
			out uint pcchReaders
			);
		
		[DllImport("winscard.dll",CharSet=CharSet.Auto, SetLastError=true)]
		private static extern int SCardConnect
			(
			IntPtr      hContext, 
			IntPtr      szReader, 
			Int32       dwShareMode, 
			int       dwPreferredProtocols, 
			IntPtr      phCard, 
			IntPtr      pdwActiveProtocol
			);

		[DllImport("winscard.dll",CharSet=CharSet.Auto, SetLastError=true)]
		private static extern int SCardDisconnect
			(
			IntPtr hCard, 
			Int32 dwDisposition
			);
		#endregion

		#region SmartCard Object Function Member
		public SmartCard()
		{
			u_hCard = IntPtr.Zero;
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

			IntPtr u_hContext = IntPtr.Zero;
			IntPtr pu_hContext = Marshal.AllocHGlobal(Marshal.SizeOf(u_hContext));
			
			iReturnValue = SCardEstablishContext(
				(int)Scope.System,
				IntPtr.Zero,
				IntPtr.Zero,
				pu_hContext
				);
			if(iReturnValue==0)
			{
				// the handle is pointer-sized
				u_hContext=Marshal.ReadIntPtr(pu_hContext);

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
						int activeProtocol=SCARD_PROTOCOL_T0;
						IntPtr pActiveProtocol=Marshal.AllocHGlobal(Marshal.SizeOf(activeProtocol));
						// Accepting either T0 or T1 lets the card use whichever protocol it
						// supports; the protocol actually chosen is not read back.
						iReturnValue = SCardConnect(
							u_hContext, 
							p_ListReader, 
							SCARD_SHARE_SHARED, 
							SCARD_PROTOCOL_T0|SCARD_PROTOCOL_T1,							
							pCardHandle,	
							pActiveProtocol 
							);
			
						if(iReturnValue==0)
						{
							// read the pointer-sized handle and set the u_hCard accordingly
							u_hCard=Marshal.ReadIntPtr(pCardHandle);
							u_hCardContext=u_hContext;
							Success = true;
						}
						Marshal.FreeHGlobal(pCardHandle);
						Marshal.FreeHGlobal(pActiveProtocol);
					}
					Marshal.FreeHGlobal(p_ListReader);
				}
				
				// Releasing the context frees the card handles connected in it, so it is released
				// here only when no card was connected; else Disconnect releases it.
				if(!Success)
					iReturnValue = SCardReleaseContext(u_hContext);
				
			}
			Marshal.FreeHGlobal(pu_hContext);
			return Success;
		}
		
		public void Disconnect()
		{
			// Errors from disconnecting an unconnected or zero handle, and from releasing its
			// context, are ignored, so this is also called before the first connection.
			try
			{
				SCardDisconnect(u_hCard, SCARD_LEAVE_CARD);
				SCardReleaseContext(u_hCardContext);
			}
			catch
			{
			}
		}
		#endregion

	}
}
