/*
 * Holds one message's declared size, type, payload and signature, and wraps the payload in a
 * reader so callers can parse its fields in order.
 */
using System.Text;

namespace Proxy.Mono.Transport.EvvorioNetClient.ConnectionNegotiator
{
    public class CNMessage
    {
        public CNMessage(int Size, AUTHMESSAGETYPE Type, byte[] Message, byte[] Signature)
        {
            this.Size = Size;
            this.Type = Type;
            this.Message = Message;
            // The reader decodes strings as UTF-16 and shares one position, so each read advances
            // it for every caller. MemoryStream needs a non-null Message.
            this.MessageReader = new System.IO.BinaryReader(new System.IO.MemoryStream(this.Message), Encoding.Unicode);
            this.Signature = Signature;
        }

        public AUTHMESSAGETYPE Type { get; private set; }
        /// <summary>
        /// Size is stored as given and never checked against Message.Length.
        /// </summary>
        public int Size { get; private set; }
        public byte[] Message { get; private set; }
        public System.IO.BinaryReader MessageReader { get; private set; }
        public byte[] Signature { get; private set; }
    }
}
