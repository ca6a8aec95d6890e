namespace Proxy.Mono.Transport.EvvorioNetClient.Asf
{
    /// <summary>
    /// How a target item is named.
    /// </summary>
    public enum ItemNameType
    {
    }
}
