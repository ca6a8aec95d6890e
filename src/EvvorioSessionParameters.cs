/*
 * Holds a set of session parameters (two capability bitmasks, a signature buffer size, a maximum
 * message size and a package name) and converts them to and from a binary record. One constructor
 * takes values from the caller and defaults the message size to 32768 and funkCapabilities to
 * zero. The other constructor parses a record from a BinaryReader. The record is a 16-bit
 * sentinel, a 16-bit total size, four 32-bit values, and then the package name as UTF-16 bytes
 * ending in a null character.
 */
using System;
using System.IO;
using System.Text;

using Proxy.Mono.Utility.EvvorioLog;

namespace Proxy.Mono.Transport.EvvorioNetClient
{
    public class EvvorioSessionParameters
    {
        public const UInt16 SESSION_PARAMETERS_SERIALIZATION_SENTINAL = 0xF101;
        public const UInt16 SESSION_PARAMETERS_ARRAY_SERIALIZATION_SENTINAL = 0xF201;

        public EvvorioSessionParameters(UInt32 Capabilities, String PackageName, UInt32 SigBufferSize)
        {
            Log.WriteInfo(LogBits.CONNECTING, "EvvorioSessionParameters(Capabilities: 0x{0:x8}, PackageName: {1}, SigBufferSize: {2}) Called.", Capabilities, PackageName, SigBufferSize);

            capabilities = Capabilities;
            packageName = PackageName;
            sigBufferSize = SigBufferSize;
            maxMessageSize = 32768;
            funkCapabilities = 0;
        }

        public EvvorioSessionParameters(BinaryReader Reader)
        {
            BuildFromReader(Reader);
        }

        /// <summary>
        ///  Initializes the session properties from the server table of contents.
        /// </summary>
        /// <param name="Reader">The reader.</param>
        private void BuildFromReader(BinaryReader Reader)
        {
            // The record must start with the sentinel. Any other first value throws before the
            // remaining fields are read, which leaves this object unfilled.
            if (Reader.ReadUInt16() != SESSION_PARAMETERS_SERIALIZATION_SENTINAL)
                throw new NetSessionMgrDef.NetSessionMgrException(unchecked((int)0xC004C01A));

            UInt16 Size = Reader.ReadUInt16();

            capabilities = Reader.ReadUInt32();
            sigBufferSize = Reader.ReadUInt32();
            maxMessageSize = Reader.ReadUInt32();

            funkCapabilities = Reader.ReadUInt32();

            Log.WriteInfo(LogBits.CONNECTING, "BuildFromReader capabilities: 0x{0:x8}, sigBufferSize: {1}, maxMessageSize: {2}, funkCapabilities: 0x{3:x8}.",
                capabilities, sigBufferSize, maxMessageSize, funkCapabilities);

            // Whatever follows the 20 header and fixed-field bytes is the name, so a size of 26
            // gives 6 bytes, or three UTF-16 code units. A size below 20 makes the count negative,
            // and ReadBytes rejects that with an exception.
            Byte[] PackageNameBytes = Reader.ReadBytes(Size - 20);
            packageName = Encoding.Unicode.GetString(PackageNameBytes, 0, PackageNameBytes.Length);
        }

        public void Serialize(BinaryWriter Writer)
        {
            Byte[] PackageNameBytes = Encoding.Unicode.GetBytes(packageName + "\0");  // Need to include the null at the end.

            Log.WriteInfo(LogBits.CONNECTING, "Serialize capabilities: 0x{0:x8}, sigBufferSize: {1}, maxMessageSize: {2}, funkCapabilities: 0x{3:x8}, BinarySize: {4}.",
                Capabilities, SigBufferSize, MaxMessageSize, FunkCapabilities, BinarySize);
            
            Writer.Write(SESSION_PARAMETERS_SERIALIZATION_SENTINAL);
            // The size written is BinarySize, which encodes the name again instead of reusing
            // PackageNameBytes. Both append the same null, so the two lengths agree.
            Writer.Write((ushort)BinarySize);

            Writer.Write(Capabilities);
            Writer.Write(SigBufferSize);
            Writer.Write(MaxMessageSize);
            Writer.Write(FunkCapabilities);

            Writer.Write(PackageNameBytes);
        }

        /// <summary>
        /// The two-byte sentinel, the two-byte size and four four-byte fields make 20 bytes. The
        /// name "ab" plus its null encodes to 6 bytes, giving 26.
        /// </summary>
        public Int32 BinarySize
        {
            get
            {
                return 20 + Encoding.Unicode.GetBytes(PackageName + "\0").Length;  // Need to include the null at the end.
            }
        }

        public uint Capabilities
        {
            get { return capabilities; }
        }

        public uint SigBufferSize
        {
            get { return sigBufferSize; }
        }

        public uint MaxMessageSize
        {
            get { return maxMessageSize; }
        }

        public UInt32 FunkCapabilities
        {
            get { return funkCapabilities; }
        }

        public String PackageName
        {
            get { return packageName; }
        }

        private InstanceLogger Log
        {
            get
            {
                if (instanceLogger == null)
                    instanceLogger = new InstanceLogger(Debug.Log, this);
                return instanceLogger;
            }
        }

        private uint capabilities;
        private uint sigBufferSize;
        private uint maxMessageSize;
        private uint funkCapabilities;
        private String packageName;

        private InstanceLogger instanceLogger = null;
    }
}
