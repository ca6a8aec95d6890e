using System;
using System.Collections.Generic;

namespace Proxy.Mono.Utility
{
    /// <summary>
    /// String equality that ignores case, for tables keyed by names typed in any case.
    /// </summary>
    public class NoCaseComparer : IEqualityComparer<string>
    {
        public bool Equals(string x, string y)
        {
            return StringComparer.OrdinalIgnoreCase.Equals(x, y);
        }

        public int GetHashCode(string obj)
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(obj);
        }
    }
}
