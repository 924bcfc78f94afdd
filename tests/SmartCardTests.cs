/*
 * Checks SmartCard.Connect against readers and cards listed, separated by semicolons, in
 * WINSCARD_READERS and WINSCARD_CARDS. Connect uses only the first reader and succeeds only with a
 * card in it. It can be called again after its handle is dropped, whether by the service or by
 * Disconnect.
 */
using System;
using System.Runtime.InteropServices;
using VDMClient;
using Xunit;

namespace Tests
{
    public class SmartCardTests
    {
        /// <summary>
        /// Declared here so the test can disconnect the card's handle without going through
        /// SmartCard.
        /// </summary>
        [DllImport("winscard.dll")]
        private static extern int SCardDisconnect(IntPtr hCard, int dwDisposition);

        private static SmartCard Insert(string readers, string cards)
        {
            Environment.SetEnvironmentVariable("WINSCARD_READERS", readers);
            Environment.SetEnvironmentVariable("WINSCARD_CARDS", cards);
            return new SmartCard();
        }

        [Fact]
        public void CardInFirstOfTwoReaders_ConnectsAndConnectsAgain()
        {
            SmartCard card = Insert("Reader One;Reader Two", "Reader One");

            Assert.True(card.Connect());
            Assert.Equal("Reader One", card.ReaderName);
            // The card handle that Connect keeps is still live: the service disconnects it.
            Assert.Equal(0, SCardDisconnect(Device.Field<IntPtr>(card, "u_hCard"), 0));
            Assert.True(card.Connect());
            card.Disconnect();
            Assert.True(card.Connect());
            card.Disconnect();
        }

        [Fact]
        public void NoReader_DoesNotConnect()
        {
            Assert.False(Insert("", "").Connect());
        }

        [Fact]
        public void CardInSecondReaderOnly_DoesNotConnect()
        {
            SmartCard card = Insert("Reader One;Reader Two", "Reader Two");

            Assert.False(card.Connect());
            Assert.Equal("Reader One", card.ReaderName);
        }
    }
}
