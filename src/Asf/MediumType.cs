namespace Proxy.Mono.Transport.EvvorioNetClient.Asf
{
    /// <summary>
    /// The kind of medium a stream carries.
    /// </summary>
    public enum MediumType
    {
    }
}
