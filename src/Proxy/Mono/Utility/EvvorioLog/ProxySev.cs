namespace Proxy.Mono.Utility.EvvorioLog
{
    /// <summary>
    /// The severity of a log line.
    /// </summary>
    public enum ProxySev
    {
        DEBUG_2
    }
}
