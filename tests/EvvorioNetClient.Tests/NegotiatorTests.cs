/*
 * Checks that negotiator records write and read the exact little-endian bytes expected, through
 * BinaryWriter and BinaryReader over memory streams. It also checks that a CNMessage reads back
 * UTF-16 strings and that DiscoveryInfo maps setting names to authMessageRecordField values.
 */
using System.IO;
using System.Text;
using Proxy.Mono.Transport.EvvorioNetClient.ConnectionNegotiator;
using Xunit;

namespace EvvorioNetClient.Tests
{
    public class NegotiatorTests
    {
        private static byte[] Write(CNSerializable message)
        {
            var memory = new MemoryStream();
            message.Serialize(new BinaryWriter(memory));
            return memory.ToArray();
        }

        private static BinaryReader Reader(params byte[] bytes)
        {
            return new BinaryReader(new MemoryStream(bytes));
        }

        [Fact]
        public void AuthMsgFailureRoundTripsANegativeCode()
        {
            // -1 as a signed 32-bit value in two's complement is four 0xFF bytes, and reading them
            // gives -1 back.
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }, Write(new AuthMsgFailure(-1)));

            var failure = new AuthMsgFailure();
            failure.Deserialize(Reader(0xFF, 0xFF, 0xFF, 0xFF));
            Assert.Equal(-1, failure.errorCode);
        }

        [Fact]
        public void InitialMessageWritesItsThreeFieldsInOrder()
        {
            var message = new AuthMsgInitialMessageFixed_V10 { minCnVersion = 1, maxCnVersion = 2, recordPayloadSize = 0x0304 };

            // Three 32-bit little-endian fields in order, so 0x0304 appears as 04 03 00 00.
            Assert.Equal(new byte[] { 1, 0, 0, 0, 2, 0, 0, 0, 4, 3, 0, 0 }, Write(message));
        }

        [Fact]
        public void ClientIdentificationReadsItsFlags()
        {
            var identification = new AuthMsgClientIdentification();
            identification.Deserialize(Reader(0x01, 0x02, 0x00, 0x80));

            // The bytes 01 02 00 80 read little-endian give 0x80000201, which needs the unsigned
            // type.
            Assert.Equal(0x80000201u, identification.clientIdFlags);
        }

        [Fact]
        public void MessageReaderReadsUtf16Strings()
        {
            var memory = new MemoryStream();
            // With Encoding.Unicode, BinaryWriter writes a byte-count prefix, then UTF-16 bytes;
            // "héllo" only comes back intact if MessageReader decodes with the same encoding.
            new BinaryWriter(memory, Encoding.Unicode).Write("héllo");

            var message = new CNMessage((int)memory.Length, default, memory.ToArray(), new byte[0]);

            Assert.Equal("héllo", message.MessageReader.ReadString());
        }

        [Fact]
        public void DiscoveryInfoMapsTheSevenSettingNames()
        {
            Assert.Equal(7, DiscoveryInfo.Fields.Count);
            Assert.Equal(authMessageRecordField.CN_FIELD_SIGNON_COOKIENAME, DiscoveryInfo.Fields["PIMSignonCookie"]);
            Assert.Equal(authMessageRecordField.CN_FIELD_SIGNOFF_COMPLETE_URL, DiscoveryInfo.Fields["PIMSignoutCompleteURL"]);
            // The assertion expects a lowercase name not to be found.
            Assert.False(DiscoveryInfo.Fields.ContainsKey("pimsignonurl"));
        }
    }
}
