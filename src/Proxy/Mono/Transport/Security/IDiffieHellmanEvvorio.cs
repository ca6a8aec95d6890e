namespace Proxy.Mono.Transport.Security
{
    /// <summary>
    /// <c>Diffie-Hellman</c> key exchange
    /// </summary>
    public interface IDiffieHellmanEvvorio
    {
        /// <summary>
        /// Initializes a Diffie-Hellman key-exchange instance.
        /// </summary>
        /// <param name="p">prime (big-endian byte array)</param>
        /// <param name="g">generator (big-endian byte array)</param>
        /// <param name="l">private valua maximum bit length (<c>0</c> to calculate
        /// by subtracting <c>1</c> from the bit length of <paramref name="p"/>)</param>
        /// <returns><see langword="true"/> if <paramref name="p"/> is an odd natural number (little endian would check last
        /// byte value > 1 and &lt;= 255 and &amp; 1), <paramref name="g"/> is a natural number,
        /// and <paramref name="g"/> &lt; <paramref name="p"/> (instead of also checking that <paramref name="g"/> &gt;
        /// 1, we check that <paramref name="g"/> != 1 &amp;&amp; g != 0)
        /// <para/>Also checks, if 0 &lt; <paramref name="l"/> &lt;= l-bit length of <paramref name="p"/>
        /// </returns>
        bool Init(byte[] p, byte[] g, int l);

        /// <returns>device's public value (big-endian byte array)</returns>
        byte[] CreateKeyExchange();
        /// <param name="keyEx">peer's public value (big-endian byte array)</param>
        /// <returns>shared secret (big-endian byte array)</returns>
        byte[] DecryptKeyExchange(byte[] keyEx);
    }
}
