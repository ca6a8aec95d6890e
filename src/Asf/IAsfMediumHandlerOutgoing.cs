namespace Proxy.Mono.Transport.EvvorioNetClient.Asf
{
    /// <summary>
    /// Handles an outgoing medium.
    /// </summary>
    public interface IAsfMediumHandlerOutgoing
    {
    }
}
