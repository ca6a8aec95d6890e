namespace Proxy.Mono.Transport.EvvorioNetClient
{
    /// <summary>
    /// Shared timing values for transport shutdown.
    /// </summary>
    public static class TransportConstants
    {
        /// <summary>
        /// wait time (in milliseconds) for a transport's recv thread termination
        /// </summary>
        public const int WAIT_FOR_RECV_THREAD_TERMINATION = 60000;
    }
}
