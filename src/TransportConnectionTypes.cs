/*
 * Small holder types whose properties are set only in their constructors.
 * TransportConnectionAttributes pairs a peer with its certificate error, ListenerInstance pairs a
 * protocol with a listener, and NewTransportConnection pairs a transport with its peer.
 */
using Proxy.Mono.Utility.EvvorioCom;

namespace Proxy.Mono.Transport.EvvorioNetClient
{
	public class TransportConnectionAttributes
	{
		public TransportConnectionAttributes(PeerConnection connection, ProxyCertError certError)
		{
			Connection = connection;
			CertError = certError;
		}

		public PeerConnection Connection { get; private set; }

		public ProxyCertError CertError { get; private set; }
	}

	public class ListenerInstance
	{
		public ListenerInstance(TransportProtocols protocol, ITransportListener listener)
		{
			Protocol = protocol;
			Listener = listener;
		}

		public TransportProtocols Protocol { get; private set; }

		public ITransportListener Listener { get; private set; }

		/// <summary>
		/// Equality looks only at Protocol, not at Listener, so a set or dictionary keyed by
		/// ListenerInstance keeps at most one entry per protocol.
		/// </summary>
		public static bool operator ==(ListenerInstance inst1, ListenerInstance inst2)
		{
			if (ReferenceEquals(inst1, inst2))
				return true;

			// The casts to object keep this check from calling the operator recursively.
			if ((object)inst1 == null || (object)inst2 == null)
				return false;

			return (inst1.Protocol == inst2.Protocol);
		}

		public static bool operator !=(ListenerInstance inst1, ListenerInstance inst2)
		{
			return !(inst1 == inst2);
		}

		public override bool Equals(object otherInst)
		{

			// A null or a value of another type gives false here.
			if (!(otherInst is ListenerInstance))
				return false;
			
			// Use the operator== to do this.
			return this == (ListenerInstance)otherInst;
		}

		/// <summary>
		/// The hash uses Protocol alone, which keeps it consistent with the equality above.
		/// </summary>
		public override int GetHashCode()
		{
			return Protocol.GetHashCode();
		}
	}

	public class NewTransportConnection
	{
		public NewTransportConnection(ITransport transport, PeerConnection peer)
		{
			Transport = transport;
			Peer = peer;
		}

		public ITransport Transport { get; private set; }
		public PeerConnection Peer { get; private set; }
	}
}
