/*
 * Defines binary message bodies for connection negotiation: a failure code that can be written and
 * read back, an outgoing initial message carrying a version range and record payload size, and
 * incoming client identification flags. Fields are written or read in declaration order, so that
 * order is the wire layout.
 */
using System.IO;

namespace Proxy.Mono.Transport.EvvorioNetClient.ConnectionNegotiator
{
    public struct AuthMsgFailure : CNSerializable, CNDeserializable
    {
        public int errorCode;

        public AuthMsgFailure(int _errorCode)
        {
            errorCode = _errorCode;
        }

        public void Serialize(BinaryWriter writer)
        {
            // The code is sent as an unsigned 32-bit value, and Deserialize casts it back to int.
            writer.Write((uint)errorCode);
        }

        public void Deserialize(BinaryReader reader)
        {
            errorCode = (int)reader.ReadUInt32();
        }
    }

    public class AuthMsgInitialMessageFixed_V10 : CNSerializable
    {
        public uint minCnVersion;
        public uint maxCnVersion;
        public uint recordPayloadSize;

        public void Serialize(BinaryWriter writer)
        {
            // These three fields make 12 bytes, and the receiver must read them in this order.
            writer.Write(this.minCnVersion);
            writer.Write(this.maxCnVersion);
            writer.Write(this.recordPayloadSize);
        }
    }

    public class AuthMsgClientIdentification : CNDeserializable
    {
        public uint clientIdFlags;

        public void Deserialize(BinaryReader reader)
        {
            this.clientIdFlags = reader.ReadUInt32();
        }
    }
}
