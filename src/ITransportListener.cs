namespace Proxy.Mono.Transport.EvvorioNetClient
{
    /// <summary>
    /// A listener that the library's caller registers through an ITransportListenerFactory.
    /// </summary>
    public interface ITransportListener
    {
    }
}
