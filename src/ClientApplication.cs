using System;

using Proxy.Mono.Transport.Security;
using Proxy.Mono.Utility.EvvorioCom;
using Proxy.Mono.Transport.EvvorioNetClient.Asf;

namespace Proxy.Mono.Transport.EvvorioNetClient
{
    /// <summary>
    /// The client side of a connection: makes the connection through a transport that the caller
    /// registered in TransportManager.
    /// </summary>
    public class ClientApplication
    {
        /// <summary>
        /// What the last connection was started with.
        /// </summary>
        public ConnectionInfo ConnectionInfo { get; private set; }

        /// <summary>
        /// Makes a reverse (outgoing) connection to the application at the station's address and
        /// the given port; throws UnknownProtocolException when Protocol names no protocol or
        /// none is registered for it.
        /// </summary>
        public void StartReverseConnection(string Protocol, int Port, string Application,
            string Station, string Reference, string Item,
            MediumType ReadableStream, MediumType WritableStream,
            int ReadableStreamProtocolVersion, IAuthenticationProxy AuthProxy,
            ProxyCertError CertError, Guid? WorkstationID = null)
        {
            ConnectionInfo = new ConnectionInfo
            {
                Protocol = Protocol,
                Port = Port,
                Station = Station,
                Application = Application,
                Reference = Reference,
                TargetItem = Item,
                ReadableStream = ReadableStream,
                WritableStream = WritableStream,
                OutgoingMediumRequestedVersion = ReadableStreamProtocolVersion,
                CertErrorWithAction = CertError
            };

            TransportProtocols protocol;
            if (!Enum.TryParse(Protocol, true, out protocol))
                throw new UnknownProtocolException();

            ITransport transport = TransportManager.Instance.GetTransportForProtocol(protocol);

            bool isDNSName;
            string stationName;
            string address = IPv6Utils.GetAddressFromSpecifier(Station, out isDNSName, out stationName);

            transport.Connect(new PeerConnection
            {
                Address = new PeerAddress { Name = address, Port = Port },
                Protocol = protocol
            });
        }
    }
}
