/*
 * Checks default gateway ports, looked up by protocol name and by TransportProtocols value.
 */
using Proxy.Mono.Transport.EvvorioNetClient;
using Xunit;

namespace EvvorioNetClient.Tests
{
    public class ProductKnowledgeTests
    {
        /// <summary>
        /// Name lookup ignores case ("Wss" gives 443), and an unknown name falls back to 2303.
        /// </summary>
        [Theory]
        [InlineData("tcp", 2303)]
        [InlineData("Wss", 443)]
        [InlineData("carrier-pigeon", 2303)]
        public void DefaultGatewayPortByName(string protocol, int port)
        {
            Assert.Equal(port, ProductKnowledge.GetDefaultGatewayPort(protocol));
        }

        /// <summary>
        /// SSL gives 443, while WS and DISK_READER give 2303.
        /// </summary>
        [Theory]
        [InlineData(TransportProtocols.WS, 2303)]
        [InlineData(TransportProtocols.SSL, 443)]
        [InlineData(TransportProtocols.DISK_READER, 2303)]
        public void DefaultGatewayPortByProtocol(TransportProtocols protocol, int port)
        {
            Assert.Equal(port, ProductKnowledge.GetDefaultGatewayPort(protocol));
        }
    }
}
