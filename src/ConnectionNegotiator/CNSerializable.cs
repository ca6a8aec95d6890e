using System.IO;

namespace Proxy.Mono.Transport.EvvorioNetClient.ConnectionNegotiator
{
    /// <summary>
    /// A negotiator record that writes itself to a stream.
    /// </summary>
    public interface CNSerializable
    {
        void Serialize(BinaryWriter writer);
    }
}
