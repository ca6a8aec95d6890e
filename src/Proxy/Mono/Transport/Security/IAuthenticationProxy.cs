namespace Proxy.Mono.Transport.Security
{
    /// <summary>
    /// Authenticates a connection on the caller's behalf.
    /// </summary>
    public interface IAuthenticationProxy
    {
    }
}
