/*
 * Checks the binary round trip of EvvorioSessionParameters. Each case serializes a record, appends
 * a 0xBEEF marker and reads the record back, so reading the marker afterwards proves the reader
 * consumed exactly the bytes the writer produced. A hand-built stream covers the rejection path.
 */
using System.IO;
using Proxy.Mono.Transport.EvvorioNetClient;
using Proxy.Mono.Transport.EvvorioNetClient.NetSessionMgrDef;
using Xunit;

namespace EvvorioNetClient.Tests
{
    public class SessionParametersTests
    {
        /// <summary>
        /// Writes the record and then the two-byte marker, and rewinds so the returned reader
        /// starts at the record's first byte.
        /// </summary>
        private static BinaryReader SerializeThenMarker(EvvorioSessionParameters parameters)
        {
            var memory = new MemoryStream();
            var writer = new BinaryWriter(memory);
            parameters.Serialize(writer);
            writer.Write((ushort)0xBEEF);
            memory.Position = 0;
            return new BinaryReader(memory);
        }

        [Fact]
        public void RoundTripGivesBackTheRecord()
        {
            var written = new EvvorioSessionParameters(0x12345678, "ab", 100);
            var reader = SerializeThenMarker(written);

            var read = new EvvorioSessionParameters(reader);

            Assert.Equal(0x12345678u, read.Capabilities);
            Assert.Equal(100u, read.SigBufferSize);
            // MaxMessageSize and FunkCapabilities are not constructor arguments, so 32768 and 0
            // are the values the three-argument constructor supplies.
            Assert.Equal(32768u, read.MaxMessageSize);
            Assert.Equal(0u, read.FunkCapabilities);
            // The name comes back with a trailing NUL, so "ab" is stored as three characters.
            Assert.Equal("ab\0", read.PackageName);
            Assert.Equal(26, written.BinarySize);
            Assert.Equal(0xBEEF, reader.ReadUInt16());
        }

        [Fact]
        public void EmptyPackageNameSizeMatchesWhatIsWritten()
        {
            var reader = SerializeThenMarker(new EvvorioSessionParameters(7, "", 100));

            var read = new EvvorioSessionParameters(reader);

            // Even an empty name is written as a single NUL, and the marker check shows the read
            // stopped where the write ended.
            Assert.Equal("\0", read.PackageName);
            Assert.Equal(0xBEEF, reader.ReadUInt16());
        }

        [Fact]
        public void WrongSentinelThrowsNetSessionMgrException()
        {
            // Four bytes that the reader rejects as the start of a record, and not enough bytes
            // for a whole record anyway.
            var reader = new BinaryReader(new MemoryStream(new byte[] { 0x01, 0xF2, 0x14, 0x00 }));

            var error = Assert.Throws<NetSessionMgrException>(() => new EvvorioSessionParameters(reader));

            // The unchecked cast is needed because this HRESULT has its top bit set and so exceeds
            // int's range as a literal.
            Assert.Equal(unchecked((int)0xC004C01A), error.HResult);
        }
    }
}
