namespace Proxy.Mono.Transport.EvvorioNetClient.Asf
{
    /// <summary>
    /// Medium request command: the control header, then the request data, whose first byte is the
    /// request code.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct ASF_MED_REQ_COMMAND
    {
        public ASF_MED_CONTROL medctl;
        public byte[] data;
    }
}
