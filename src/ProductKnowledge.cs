/*
 * Maps a protocol, given as a name or an enum value, to a default gateway port: 2303 for TCP and
 * WS, 443 for SSL and WSS, 2303 otherwise.
 */
namespace Proxy.Mono.Transport.EvvorioNetClient
{
	public class ProductKnowledge
	{
		public static int GetDefaultGatewayPort(string protocol)
		{
			// ToUpper lets "wss" match WSS; a null protocol throws here.
			switch (protocol.ToUpper())
			{
				case TransportProtocolNames.TCP:
				case TransportProtocolNames.WS:
					return 2303;
				case TransportProtocolNames.SSL:
				case TransportProtocolNames.WSS:
					return 443;
			}

			return 2303;
		}

		public static int GetDefaultGatewayPort(TransportProtocols Protocol)
		{
			switch (Protocol)
			{
				case TransportProtocols.WS:
				case TransportProtocols.TCP:
					return 2303;
				case TransportProtocols.WSS:
				case TransportProtocols.SSL:
					return 443;
			}

			return 2303;
		}
	}
}
