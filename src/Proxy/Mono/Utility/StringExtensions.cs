using System;

namespace Proxy.Mono.Utility
{
    /// <summary>
    /// String helpers that ignore case.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Replaces every occurrence of oldValue, in any case, with newValue.
        /// </summary>
        public static string ReplaceNoCase(this string value, string oldValue, string newValue)
        {
            return value.Replace(oldValue, newValue, StringComparison.OrdinalIgnoreCase);
        }
    }
}
