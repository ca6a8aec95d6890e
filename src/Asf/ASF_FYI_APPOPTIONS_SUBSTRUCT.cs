using System;

namespace Proxy.Mono.Transport.EvvorioNetClient.Asf
{
    /// <summary>
    /// Pack = 1 keeps the header at exactly 3 bytes (2-byte id, 1-byte length) so it matches the
    /// wire layout.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct ASF_FYI_APPOPTIONS_SUBSTRUCT
    {
        public UInt16 appOptionId;
        /// <summary>
        /// At most 255 option data bytes, since the length is a single byte.
        /// </summary>
        public byte dataLength;
        // followed by variable length specified by >>>>dataLength<<<<
        // byte appOptionData[]
    }
}
