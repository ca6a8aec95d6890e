using System;

namespace Proxy.Mono.Utility.EvvorioLog
{
    /// <summary>
    /// Writes log lines through System.Diagnostics.Trace, where the host attaches its listeners.
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// Writes one line under the given category.
        /// </summary>
        public void WriteLine(string Category, string Message)
        {
            System.Diagnostics.Trace.WriteLine(Message, Category);
        }

        /// <summary>
        /// Writes the exception's message under its type name.
        /// </summary>
        public void WriteException(Exception Exception)
        {
            WriteLine(Exception.GetType().Name, Exception.Message);
        }
    }
}
