/*
 * Session phases, mostly named for what is awaited next; Idle has value zero, making it the
 * default.
 */
namespace Proxy.Mono.Transport.EvvorioNetClient
{
    public enum SessionState
    {
        Idle,
        ExpectHandshakeComplete,
        ExpectConnectionNegotiatorCredentialsNotification,
        ExpectConnectionNegotiatorCompletion,
        Connected,
        ExpectDisconnect,
        ExpectDisconnectAsConnectionFailure
    }
}
