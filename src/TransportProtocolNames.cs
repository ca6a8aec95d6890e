/*
 * Upper-case protocol names; ProductKnowledge upper-cases its input before comparing against them.
 */
namespace Proxy.Mono.Transport.EvvorioNetClient
{
	public class TransportProtocolNames
	{
		public const string WS = "WS";
		public const string WSS = "WSS";
		public const string TCP = "TCP";
		public const string SSL = "SSL";
		public const string DISK_READER = "DISKREAD";

	}
}
