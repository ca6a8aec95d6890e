/*
 * Tests TransportManager's three registries (transport factories, listener factories and the TLS
 * upgrade provider factory) and the equality rules of ListenerInstance. One stub class implements
 * all six interfaces and returns itself from every Create, so each lookup can be checked with
 * Assert.Same. The tests also pin the exception types and messages for duplicate registration and
 * for missing protocols.
 */
using System;
using System.Collections.Generic;
using Proxy.Mono.Transport.EvvorioNetClient;
using Xunit;

namespace EvvorioNetClient.Tests
{
    public class TransportManagerTests
    {
        /// <summary>
        /// Every Create returns this instance, and the transport Create also records the protocol
        /// it was asked for.
        /// </summary>
        private class Factory : ITransportFactory, ITransport, ITransportListenerFactory, ITransportListener,
            ITlsUpgradeProviderFactory, ITlsUpgradeProvider
        {
            /// <summary>
            /// Lets a test check how many times, and with which protocol, the manager called the
            /// transport factory.
            /// </summary>
            public List<TransportProtocols> Asked = new List<TransportProtocols>();
            public ITransport Create(TransportProtocols Protocol) { Asked.Add(Protocol); return this; }
            /// <summary>
            /// Implemented explicitly because it has the same signature as
            /// ITransportFactory.Create, which would otherwise clash.
            /// </summary>
            ITransportListener ITransportListenerFactory.Create(TransportProtocols Protocol) => this;
            /// <summary>
            /// The parameterless Create serves ITlsUpgradeProviderFactory.
            /// </summary>
            public ITlsUpgradeProvider Create() => this;
            public void Connect(PeerConnection Peer) { }
        }

        [Fact]
        public void RegisteredFactoryIsAskedForItsProtocol()
        {
            var manager = new TransportManager();
            var factory = new Factory();
            manager.RegisterTransportFactory(TransportProtocols.WSS, factory);

            // Lookup for a registered protocol goes through the factory and returns what it
            // created.
            Assert.Same(factory, manager.GetTransportForProtocol(TransportProtocols.WSS));
            // Exactly one call, passing the protocol that was looked up.
            Assert.Equal(new[] { TransportProtocols.WSS }, factory.Asked);
            // A protocol with no registered factory raises UnknownProtocolException.
            Assert.Throws<UnknownProtocolException>(() => manager.GetTransportForProtocol(TransportProtocols.TCP));
        }

        [Fact]
        public void SecondRegistrationOfAProtocolThrows()
        {
            var manager = new TransportManager();
            manager.RegisterTransportFactory(TransportProtocols.TCP, new Factory());
            // The transport and listener registries are separate, so registering TCP in both is
            // allowed.
            manager.RegisterTransportListenerFactory(TransportProtocols.TCP, new Factory());

            // Assert.Throws requires the exact type, so both duplicates must throw plain Exception
            // rather than a subclass.
            var transport = Assert.Throws<Exception>(() => manager.RegisterTransportFactory(TransportProtocols.TCP, new Factory()));
            var listener = Assert.Throws<Exception>(() => manager.RegisterTransportListenerFactory(TransportProtocols.TCP, new Factory()));

            Assert.Equal("A transport of the specified type is already defined.", transport.Message);
            Assert.Equal("A connection callback is already registered for that transport type.", listener.Message);
        }

        [Fact]
        public void ListenerWithoutFactoryThrows()
        {
            var manager = new TransportManager();
            var factory = new Factory();
            manager.RegisterTransportListenerFactory(TransportProtocols.SSL, factory);

            Assert.Same(factory, manager.GetTransportListenerForProtocol(TransportProtocols.SSL));
            // A missing listener factory raises EvvorioNetClientException, unlike the transport
            // lookup, which raises UnknownProtocolException.
            var error = Assert.Throws<EvvorioNetClientException>(() => manager.GetTransportListenerForProtocol(TransportProtocols.WS));
            Assert.Equal("No transport layer listening.", error.Message);
        }

        [Fact]
        public void TlsUpgradeProviderIsNullUntilAFactoryIsRegistered()
        {
            var manager = new TransportManager();
            // With nothing registered the provider lookup returns null rather than throwing.
            Assert.Null(manager.GetTlsUpgradeProvider());

            var factory = new Factory();
            manager.RegisterTlsUpgradeProviderFactory(factory);
            Assert.Same(factory, manager.GetTlsUpgradeProvider());
        }

        [Fact]
        public void ListenerInstancesAreEqualByProtocol()
        {
            // Equality depends only on the protocol: the two TCP entries collapse despite
            // different factories, and a null factory is accepted, leaving 2 entries.
            var set = new HashSet<ListenerInstance>
            {
                new ListenerInstance(TransportProtocols.TCP, new Factory()),
                new ListenerInstance(TransportProtocols.TCP, new Factory()),
                new ListenerInstance(TransportProtocols.SSL, null),
            };

            Assert.Equal(2, set.Count);
            // The != operator agrees with Equals for different protocols.
            Assert.True(new ListenerInstance(TransportProtocols.WS, null) != new ListenerInstance(TransportProtocols.WSS, null));
            // Comparing with null on the right gives false without throwing.
            Assert.False(new ListenerInstance(TransportProtocols.WS, null) == null);
        }
    }
}
