/*
 * Wraps a Logger for one owner object. Each Write call prefixes the message with a level word and
 * the enum name of Bits or Severity, fills in the format with string.Format, and passes it to
 * Logger.WriteLine with the owner's runtime type name as the category.
 */
namespace Proxy.Mono.Utility.EvvorioLog
{
    /// <summary>
    /// Writes formatted lines to a logger, each naming the type of the object that owns it.
    /// </summary>
    public class InstanceLogger
    {
        private readonly Logger logger;
        private readonly string ownerName;

        public InstanceLogger(Logger Logger, object Owner)
        {
            logger = Logger;
            // Only the type name is kept, taken once; a null Owner throws here.
            ownerName = Owner.GetType().Name;
        }

        public void WriteInfo(LogBits Bits, string Format, params object[] Args)
        {
            Write("INFO " + Bits, Format, Args);
        }

        public void WriteInfo(ProxySev Severity, string Format, params object[] Args)
        {
            Write("INFO " + Severity, Format, Args);
        }

        public void WriteDebug(LogBits Bits, string Format, params object[] Args)
        {
            Write("DEBUG " + Bits, Format, Args);
        }

        private void Write(string Level, string Format, object[] Args)
        {
            // For example, WriteInfo(LogBits.CONNECTING, "to {0}", "x") writes "INFO CONNECTING to
            // x".
            logger.WriteLine(ownerName, Level + " " + string.Format(Format, Args));
        }
    }
}
