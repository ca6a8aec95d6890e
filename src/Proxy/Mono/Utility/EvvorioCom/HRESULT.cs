using System.Runtime.InteropServices;

namespace Proxy.Mono.Utility.EvvorioCom
{
    /// <summary>
    /// Texts for HRESULT error codes.
    /// </summary>
    public static class HRESULT
    {
        /// <summary>
        /// Gives the framework's text for an error code, or an empty string for a success code.
        /// </summary>
        public static string GetProxyErrorString(int ErrorCode)
        {
            return Marshal.GetExceptionForHR(ErrorCode)?.Message ?? "";
        }
    }
}
