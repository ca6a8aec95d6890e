namespace Proxy.Mono.Utility.EvvorioLog
{
    /// <summary>
    /// Holds the logger shared by the whole library.
    /// </summary>
    public static class Debug
    {
        public static readonly Logger Log = new Logger();
    }
}
