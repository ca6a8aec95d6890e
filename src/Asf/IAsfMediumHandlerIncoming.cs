namespace Proxy.Mono.Transport.EvvorioNetClient.Asf
{
    /// <summary>
    /// Handles an incoming medium.
    /// </summary>
    public interface IAsfMediumHandlerIncoming
    {
    }
}
