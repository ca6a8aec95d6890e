/*
 * Supplies IDiffieHellmanEvvorio objects through Create, so callers depend only on the interface.
 */
namespace Proxy.Mono.Transport.Security
{
    public interface IDiffieHellmanEvvorioFactory
    {
        IDiffieHellmanEvvorio Create();
    }
}
