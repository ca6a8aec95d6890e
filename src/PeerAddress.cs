/*
 * PeerAddress pairs a host name with a port, and PeerConnection adds the transport protocol.
 */
namespace Proxy.Mono.Transport.EvvorioNetClient
{
	public class PeerAddress
	{
		public string Name { get; set; }

		public int Port { get; set; }

		public override string ToString()
		{
			return string.Format("{0}:{1}", Name, Port);
		}
	}

	public class PeerConnection
	{
		public PeerAddress Address { get; set; }

		public TransportProtocols Protocol { get; set; }

		public override string ToString()
		{
			// Address must be set first; e.g. TCP with host "a", port 2303 gives "TCP|a:2303".
			return string.Format("{0}|{1}", Protocol.ToString(), Address.ToString()); 
		}
	}
}
