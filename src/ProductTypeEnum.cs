/*
 * Two product kinds, Host or Gateway; Host is zero and so the default.
 */
namespace Proxy.Mono.Transport.EvvorioNetClient
{
    public enum ProductTypeEnum
    {
        Host,
        Gateway
    }
}
