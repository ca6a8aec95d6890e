namespace Proxy.Mono.Transport.EvvorioNetClient.ConnectionNegotiator
{
    /// <summary>
    /// Record fields that carry the sign-on and sign-out discovery settings.
    /// </summary>
    public enum authMessageRecordField
    {
        CN_FIELD_SIGNON_START_URL,
        CN_FIELD_SIGNON_COOKIENAME,
        CN_FIELD_SIGNON_COMPLETE_URL,
        CN_FIELD_SIGNON_WINDOWSIZE,
        CN_FIELD_SIGNONAS_START_URL,
        CN_FIELD_SIGNOFF_START_URL,
        CN_FIELD_SIGNOFF_COMPLETE_URL
    }
}
