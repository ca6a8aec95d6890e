namespace Proxy.Mono.Transport.EvvorioNetClient.ConnectionNegotiator
{
    /// <summary>
    /// The type of a negotiator message.
    /// </summary>
    public enum AUTHMESSAGETYPE
    {
    }
}
