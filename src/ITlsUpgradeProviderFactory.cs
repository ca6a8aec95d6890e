namespace Proxy.Mono.Transport.EvvorioNetClient
{
    /// <summary>
    /// Makes TLS upgrade providers; registered by the caller in TransportManager.
    /// </summary>
    public interface ITlsUpgradeProviderFactory
    {
        ITlsUpgradeProvider Create();
    }
}
