namespace Proxy.Mono.Transport.EvvorioNetClient
{
    /// <summary>
    /// A stream whose sending rate can be limited.
    /// </summary>
    public interface IBandwidthControl
    {
        /// <summary>
        /// Sets the bandwidth in bytes per second; -1 means no limit.
        /// </summary>
        void SetBandwidth(int currentBandwidth);
    }
}
