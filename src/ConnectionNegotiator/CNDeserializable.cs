using System.IO;

namespace Proxy.Mono.Transport.EvvorioNetClient.ConnectionNegotiator
{
    /// <summary>
    /// A negotiator record that reads itself from a stream.
    /// </summary>
    public interface CNDeserializable
    {
        void Deserialize(BinaryReader reader);
    }
}
