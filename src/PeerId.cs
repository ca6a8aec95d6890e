/*
 * Holds one PeerConnection; Connection is null until assigned.
 */
namespace Proxy.Mono.Transport.EvvorioNetClient
{
	public class PeerId
	{
		public PeerConnection Connection { get; set; }
	}
}
