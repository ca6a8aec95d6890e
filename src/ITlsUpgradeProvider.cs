namespace Proxy.Mono.Transport.EvvorioNetClient
{
    /// <summary>
    /// Upgrades a connection to TLS; handed in by the library's caller.
    /// </summary>
    public interface ITlsUpgradeProvider
    {
    }
}
