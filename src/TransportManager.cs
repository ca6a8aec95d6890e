/*
 * Registry holding, per TransportProtocols value, one factory for outgoing transports and one for
 * listeners, plus an optional TLS upgrade provider factory. Callers register factories first, then
 * request an object by protocol, and each request goes through the registered factory's Create.
 * The static Instance field gives the whole program one shared registry.
 */
using System;
using System.Collections.Generic;

namespace Proxy.Mono.Transport.EvvorioNetClient
{
    public class TransportManager
    {
        /// <summary>
        /// At most one factory per protocol; registering again throws instead of replacing.
        /// </summary>
        private Dictionary<TransportProtocols, ITransportFactory> registeredTransports;

        private Dictionary<TransportProtocols, ITransportListenerFactory> registeredTransportListeners;
        /// <summary>
        /// Null until registered; unlike the dictionaries, a later registration overwrites the
        /// earlier one.
        /// </summary>
        private ITlsUpgradeProviderFactory TlsUpgradeProviderFactory;

        public TransportManager()
        {
            registeredTransports = new Dictionary<TransportProtocols, ITransportFactory>();
            registeredTransportListeners = new Dictionary<TransportProtocols, ITransportListenerFactory>();
        }

        /// <summary>
        /// A duplicate throws a plain Exception; e.g. registering TCP twice fails on the second
        /// call and the first factory stays.
        /// </summary>
        public void RegisterTransportFactory(TransportProtocols Protocol, ITransportFactory TransportFactory)
        {
            if(!registeredTransports.ContainsKey(Protocol))
                registeredTransports[Protocol] = TransportFactory;
            else
                throw new Exception(strings.Error_TransportAlreadyDefined);

        }

        public void RegisterTransportListenerFactory(TransportProtocols Protocol, ITransportListenerFactory TransportListenerFactory)
        {
            if (!registeredTransportListeners.ContainsKey(Protocol))
                registeredTransportListeners[Protocol] = TransportListenerFactory;
            else
                throw new Exception(strings.Error_TransportListenerAlreadyDefined);
        }

        public void RegisterTlsUpgradeProviderFactory(ITlsUpgradeProviderFactory tlsUpgradeProviderFactory)
        {
            TlsUpgradeProviderFactory = tlsUpgradeProviderFactory;
        }

        /// <summary>
        /// An unregistered protocol throws UnknownProtocolException, whereas the listener lookup
        /// throws EvvorioNetClientException, which logs itself when built.
        /// </summary>
        public ITransport GetTransportForProtocol(TransportProtocols Protocol)
        {
            if (registeredTransports.ContainsKey(Protocol))
                return registeredTransports[Protocol].Create(Protocol);
            else
                throw new UnknownProtocolException();
        }

        public ITransportListener GetTransportListenerForProtocol(TransportProtocols Protocol)
        {
            if (registeredTransportListeners.ContainsKey(Protocol))
                return registeredTransportListeners[Protocol].Create(Protocol);
            else
                throw new EvvorioNetClientException(strings.Error_NoTransportListenedDefined, true);
        }

        /// <summary>
        /// Returns null when no TLS factory has been registered, so callers must check the result.
        /// </summary>
        public ITlsUpgradeProvider GetTlsUpgradeProvider()
        {
            return TlsUpgradeProviderFactory?.Create();
        }

        /// <summary>
        /// Not readonly, so assigning a new TransportManager replaces the registry for all later
        /// callers.
        /// </summary>
        public static TransportManager Instance = new TransportManager();
    }
}
