namespace Proxy.Mono.Transport.EvvorioNetClient.Asf
{
    /// <summary>
    /// Medium control header that names the medium a command is for.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct ASF_MED_CONTROL
    {
        public MediumType medium;
    }
}
