/*
 * Transport lifecycle states; NONE is zero and so the default value.
 */
namespace Proxy.Mono.Transport.EvvorioNetClient
{
    public enum TransportState
    {
        NONE,

        CONNECTING,
        CONNECTED,
        CLOSING,
        CLOSED
    }
}
