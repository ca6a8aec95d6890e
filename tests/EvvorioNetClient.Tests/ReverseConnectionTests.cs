/*
 * Checks that a reverse connection reaches the transport registered for its protocol, and that an
 * unknown protocol throws. It also checks that ServerApplication raises NewApplication for a
 * non-null client and not for null.
 */
using System.Collections.Generic;
using Proxy.Mono.Transport.EvvorioNetClient;
using Proxy.Mono.Utility.EvvorioCom;
using Xunit;

namespace EvvorioNetClient.Tests
{
    public class ReverseConnectionTests
    {
        /// <summary>
        /// Records each peer it is asked to connect to; Create returns this, so all recordings land
        /// in one list.
        /// </summary>
        private class RecordingTransport : ITransportFactory, ITransport
        {
            public List<string> Connected = new List<string>();
            public ITransport Create(TransportProtocols Protocol) => this;
            public void Connect(PeerConnection Peer) => Connected.Add(Peer.ToString());
        }

        [Fact]
        public void StartReverseConnection_ConnectsTheRegisteredTransportToTheStation()
        {
            var transport = new RecordingTransport();
            // TransportManager.Instance is shared, so this registration stays in place for the
            // rest of the process.
            TransportManager.Instance.RegisterTransportFactory(TransportProtocols.TCP, transport);
            var process = new ProcessReverseConnection(System.Guid.NewGuid(), null, "net");

            process.StartReverseConnection("tcp", 5000, "app", "@127.0.0.1:stn", "ref", "item",
                default, default, 1, null, new ProxyCertError(), false, false);

            Assert.Equal(new[] { "TCP|127.0.0.1:5000" }, transport.Connected);
            // An unknown protocol name throws before any transport is asked to connect.
            Assert.Throws<UnknownProtocolException>(() => process.StartReverseConnection("carrier-pigeon", 5000,
                "app", "@127.0.0.1", "ref", "item", default, default, 1, null, null, false, false));
        }

        [Fact]
        public void NewApplicationsReachSubscribersButNullDoesNot()
        {
            var server = new ServerApplication("viewer");
            var received = new List<(string, ClientApplication)>();
            server.NewApplication += (id, application) => received.Add((id, application));
            var client = new ClientApplication();

            server.NotifyNewApplication("id-1", client);
            // A null application must not be passed on to subscribers.
            server.NotifyNewApplication("id-2", null);

            Assert.Equal(new[] { ("id-1", client) }, received);
        }
    }
}
