using System;

using Proxy.Mono.Utility.EvvorioCom;

namespace Proxy.Mono.Transport.EvvorioNetClient.NetSessionMgrDef
{
    /// <summary>
    /// Connection management error; HResult holds the code and the message its text.
    /// </summary>
    public class NetSessionMgrException : EvvorioNetClientException
    {
        public NetSessionMgrException(int ErrorCode)
            : base(String.Format(strings.Error_NetSessionMgr_Formatted, HRESULT.GetProxyErrorString(ErrorCode)), ErrorCode, true)
        {
        }
    }
}
