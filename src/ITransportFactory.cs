namespace Proxy.Mono.Transport.EvvorioNetClient
{
    /// <summary>
    /// Makes transports for a protocol; registered by the caller in TransportManager.
    /// </summary>
    public interface ITransportFactory
    {
        ITransport Create(TransportProtocols Protocol);
    }
}
