namespace Proxy.Mono.Transport.Security
{
    /// <summary>
    /// The cryptography a connection is created with.
    /// </summary>
    public interface ICryptoV6
    {
    }
}
