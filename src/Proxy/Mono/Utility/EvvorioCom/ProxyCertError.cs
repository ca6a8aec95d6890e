namespace Proxy.Mono.Utility.EvvorioCom
{
    /// <summary>
    /// A certificate error, as an HRESULT code.
    /// </summary>
    public class ProxyCertError
    {
        public int Error { get; set; }
    }
}
