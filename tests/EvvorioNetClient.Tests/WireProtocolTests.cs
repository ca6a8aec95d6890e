/*
 * Covers small wire-protocol types: ProtocolAndPort parsing and printing "protocol|port" text,
 * PeerConnection formatting, and WireProtocolRequestCommand built from an ASF request command or
 * from raw bytes. It also pins how Nito.AsyncEx's AsyncAutoResetEvent behaves on Reset.
 */
using System;
using System.Linq;
using Nito.AsyncEx;
using Proxy.Mono.Transport.EvvorioNetClient;
using Proxy.Mono.Transport.EvvorioNetClient.Asf;
using Proxy.Mono.Transport.EvvorioNetClient.NetSessionMgrDef;
using Xunit;

namespace EvvorioNetClient.Tests
{
    public class WireProtocolTests
    {
        [Fact]
        public void ProtocolAndPortParsesAndWritesBack()
        {
            var parsed = new ProtocolAndPort("TCP|2303");
            Assert.Equal(("TCP", 2303), (parsed.Protocol, parsed.Port));
            Assert.Equal("TCP|2303", parsed.ToString());

            // 70000 exceeds the 16-bit port range, so the port becomes 0 and ToString drops the
            // "|port" part.
            var outOfRange = new ProtocolAndPort("SSL|70000");
            Assert.Equal(0, outOfRange.Port);
            Assert.Equal("SSL", outOfRange.ToString());

            var peer = new PeerConnection { Address = new PeerAddress { Name = "host", Port = 2303 }, Protocol = TransportProtocols.TCP };
            // A peer prints as protocol, then "|", then host:port.
            Assert.Equal("TCP|host:2303", peer.ToString());
        }

        [Fact]
        public void RequestCommandTakesItsRequestFromTheFirstDataByte()
        {
            // The first data byte, 5, is the one the command's Request is taken from.
            var command = new ASF_MED_REQ_COMMAND { medctl = new ASF_MED_CONTROL { medium = (MediumType)3 }, data = new byte[] { 5, 6, 7 } };

            var request = new WireProtocolRequestCommand(command);

            Assert.Equal((MediumType)3, request.Medium);
            Assert.Equal((MediumRequestCommand)5, request.Request);
            // Data is padded with zeros to 240 bytes: 3 given plus 237.
            Assert.Equal(new byte[] { 5, 6, 7 }.Concat(new byte[237]), request.Data);
        }

        [Fact]
        public void RequestDataOver240BytesThrows()
        {
            // 241 bytes is one over the 240-byte limit.
            Assert.Throws<ArgumentException>(() => new WireProtocolRequestCommand(default, default, new byte[241]));
        }

        [Fact]
        public void ResetConsumesTheSignalOfAnAutoResetEvent()
        {
            // Reset clears a signalled event and leaves an unsignalled one unsignalled.
            var set = new AsyncAutoResetEvent(true);
            var unset = new AsyncAutoResetEvent(false);

            set.Reset();
            unset.Reset();

            Assert.False(set.IsSet);
            Assert.False(unset.IsSet);
        }
    }
}
