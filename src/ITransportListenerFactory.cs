namespace Proxy.Mono.Transport.EvvorioNetClient
{
    /// <summary>
    /// Makes listeners for a protocol; registered by the caller in TransportManager.
    /// </summary>
    public interface ITransportListenerFactory
    {
        ITransportListener Create(TransportProtocols Protocol);
    }
}
