/*
 * Records an application name, transport protocol and port for a listener. The constructor sets
 * all three, and the private setters keep other classes from changing them.
 */
using System;

namespace Proxy.Mono.Transport.EvvorioNetClient
{
    /// <summary>
    /// A viewer side app who would be registered to receive connections on a elrebex.
    /// </summary> 
    internal class ServerListener
    {
        public ServerListener(String Application, TransportProtocols Protocol, int Port)
        {
            this.Application = Application;
            this.Protocol = Protocol;
            this.Port = Port;
        }

        public String Application
        {
            get { return application; }
            private set { application = value; }
        }

        public TransportProtocols Protocol
        {
            get { return protocol; }
            private set { protocol = value; }
        }

        public int Port
        {
            get { return port; }
            private set { port = value; }
        }

        /// <summary>
        /// Backing fields for the three properties, which nothing in this class writes after the
        /// constructor.
        /// </summary>
        private String application;
        private TransportProtocols protocol;
        private int port;
    }
}
