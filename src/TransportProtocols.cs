namespace Proxy.Mono.Transport.EvvorioNetClient
{
    /// <summary>
    /// NONE is value 0, so an unset protocol means no plug-in.
    /// </summary>
    public enum TransportProtocols
    {
        /// <summary>
        /// Do not use plug-in as there is no protocol
        /// </summary>
        NONE,

        WS,
        WSS,
        TCP,
        SSL,
        DISK_READER
    }
}
