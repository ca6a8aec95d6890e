namespace Proxy.Mono.Utility.EvvorioLog
{
    /// <summary>
    /// The area of the code that a log line comes from.
    /// </summary>
    public enum LogBits
    {
        CONNECTING,
        COMMUNICATION_BUFF
    }
}
