namespace Proxy.Mono.Transport.EvvorioNetClient
{
    /// <summary>
    /// A transport that the library's caller registers through an ITransportFactory.
    /// </summary>
    public interface ITransport
    {
        /// <summary>
        /// Connects to the peer's address and port.
        /// </summary>
        void Connect(PeerConnection Peer);
    }
}
