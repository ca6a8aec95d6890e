using System;

using Proxy.Mono.Transport.Security;

namespace Proxy.Mono.Transport.EvvorioNetClient
{
    /// <summary>
    /// Base of the objects that run a connection through a ClientApplication.
    /// </summary>
    internal abstract class ProcessConnectionBase
    {
        protected ProcessConnectionBase(Guid id, ICryptoV6 cryptography, string networkname)
        {
        }

        /// <summary>
        /// The application that CreateApplication made.
        /// </summary>
        protected ClientApplication ClientApp { get; private set; }

        /// <summary>
        /// Creates the connection application and keeps it in ClientApp.
        /// </summary>
        protected void CreateApplication(bool start, bool autoStart, bool autoStop)
        {
            ClientApp = new ClientApplication();
        }
    }
}
