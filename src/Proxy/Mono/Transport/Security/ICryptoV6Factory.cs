/*
 * Supplies ICryptoV6 objects through Create, so callers depend only on the interface.
 */
namespace Proxy.Mono.Transport.Security
{
    public interface ICryptoV6Factory
    {
        ICryptoV6 Create();
    }
}
