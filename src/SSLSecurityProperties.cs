/*
 * Builds a one-line, readable summary of the security settings agreed on an SslStream: key
 * exchange, cipher, hash, protocol and, when there is one, the remote certificate subject. The
 * public method reads these properties from the stream. It passes the protocol and key exchange
 * values to two private lookups that turn them into labels. Cipher and hash names come straight
 * from their enum text. The class holds no fields, so each call depends only on the stream it is
 * given.
 */
using System.Net.Security;
using System.Security.Authentication;

namespace Proxy.Mono.Transport.EvvorioNetClient
{
    public class SSLSecurityProperties
    {

        /// <summary>
        /// The result has the shape "{keyExchange} {CIPHER} {HASH} ({protocol})", with " with SSL
        /// certificate {subject}" added when a remote certificate exists. For example, a stream
        /// reporting Aes256, Sha1 and Tls12 gives "&lt;keyExchange&gt; AES256 SHA1 (TLS 1.2)".
        /// </summary>
        public static string GetSecurityLevelString(SslStream sslStream)
        {
            // A null stream returns the plain text "Unknown" instead of throwing, so callers can
            // log the result without checking for null first.
            if (sslStream == null)
            {
                return "Unknown";
            }

            // The two branches differ only in the trailing subject. The four leading fields must
            // stay in the same order in both format strings so that lines with and without a
            // certificate read alike.
            if (sslStream.RemoteCertificate != null)
            {
                // ToUpper turns enum names such as Aes256 and Sha1 into AES256 and SHA1. The key
                // exchange enum is cast to int because its lookup switches on Wincrypt integer
                // constants rather than on the enum itself.
                return string.Format("{0} {1} {2} ({3}) with SSL certificate {4}",
                                ConvertWincryptAlgorithmTypeToName((int)sslStream.KeyExchangeAlgorithm),
                                sslStream.CipherAlgorithm.ToString().ToUpper(),
                                sslStream.HashAlgorithm.ToString().ToUpper(),
                                ConvertSSLProtocolToName(sslStream.SslProtocol),
                                sslStream.RemoteCertificate.Subject);
            }
            else
            {
                return string.Format("{0} {1} {2} ({3})",
                                ConvertWincryptAlgorithmTypeToName((int)sslStream.KeyExchangeAlgorithm),
                                sslStream.CipherAlgorithm.ToString().ToUpper(),
                                sslStream.HashAlgorithm.ToString().ToUpper(),
                                ConvertSSLProtocolToName(sslStream.SslProtocol));
            }
        }

        /// <summary>
        /// Only exact values match. A combined flag set such as Tls11 | Tls12, or a protocol with
        /// no case here such as Tls13, falls through to "Unknown".
        /// </summary>
        private static string ConvertSSLProtocolToName(SslProtocols proto)
        {
            switch (proto)
            {
                case SslProtocols.None:
                    return "None";

                case SslProtocols.Ssl2:
                    return "SSL 2.0";

                case SslProtocols.Ssl3:
                    return "SSL 3.0";

#pragma warning disable CS0618 // Type or member is obsolete
                // Default is the combined Ssl3 | Tls value, which is why it gets a two-protocol
                // label. The member is obsolete, so the warning is turned off for this one case
                // label only.
                case SslProtocols.Default:
#pragma warning restore CS0618 // Type or member is obsolete
                    return "SSL 3.0 / TLS 1.0";

                case SslProtocols.Tls:
                    return "TLS 1.0";

                case SslProtocols.Tls11:
                    return "TLS 1.1";

                case SslProtocols.Tls12:
                    return "TLS 1.2";

                // This label matches the null-stream result of the public method, but here it
                // appears inside the parentheses of the summary.
                default:
                    return "Unknown";
            }
        }
        #region Copied from https://msdn.microsoft.com/en-us/library/ms867086.aspx
        /// <summary>
        /// Every case casts a Wincrypt constant to int, so the switch compiles only while each
        /// listed constant is a distinct compile-time value. Adding a case that repeats an existing
        /// value is a compile error. The public method passes only the key exchange value, but hash
        /// and cipher identifiers are also listed.
        /// </summary>
        private static string ConvertWincryptAlgorithmTypeToName( int algType )
        {
            switch ( algType )
            {
                case ( int ) Wincrypt.CALG_MD2:
                    return "MD2";

                case ( int ) Wincrypt.CALG_MD4:
                    return "MD4";

                case ( int ) Wincrypt.CALG_MD5:
                    return "MD5";

                case ( int ) Wincrypt.CALG_SHA1:
                    return "SHA1";

                case ( int ) Wincrypt.CALG_MAC:
                    return "MAC";

                case ( int ) Wincrypt.CALG_RSA_SIGN:
                    return "RSA_SIGN";

                case ( int ) Wincrypt.CALG_DSS_SIGN:
                    return "DSS_SIGN";

                case ( int ) Wincrypt.CALG_NO_SIGN:
                    return "NO_SIGN";

                case ( int ) Wincrypt.CALG_RSA_KEYX:
                    return "RSA_KEYX";

                case ( int ) Wincrypt.CALG_DES:
                    return "DES";

                case ( int ) Wincrypt.CALG_3DES_112:
                    return "3DES_112";

                case ( int ) Wincrypt.CALG_3DES:
                    return "3DES";

                case ( int ) Wincrypt.CALG_DESX:
                    return "DESX";

                case ( int ) Wincrypt.CALG_RC2:
                    return "RC2";

                case ( int ) Wincrypt.CALG_RC4:
                    return "RC4";

                case ( int ) Wincrypt.CALG_SEAL:
                    return "SEAL";

                case ( int ) Wincrypt.CALG_DH_SF:
                    return "DH_SF";

                case ( int ) Wincrypt.CALG_DH_EPHEM:
                    return "DH_EPHEM";

                case ( int ) Wincrypt.CALG_AGREEDKEY_ANY:
                    return "AGREEDKEY_ANY";

                case ( int ) Wincrypt.CALG_KEA_KEYX:
                    return "KEA_KEYX";

                case ( int ) Wincrypt.CALG_HUGHES_MD5:
                    return "HUGHES_MD5";

                case ( int ) Wincrypt.CALG_SKIPJACK:
                    return "SKIPJACK";

                case ( int ) Wincrypt.CALG_TEK:
                    return "TEK";

                case ( int ) Wincrypt.CALG_CYLINK_MEK:
                    return "CYLINK_MEK";

                case ( int ) Wincrypt.CALG_SSL3_SHAMD5:
                    return "SSL3_SHAMD5";

                case ( int ) Wincrypt.CALG_SSL3_MASTER:
                    return "SSL3_MASTER";

                case ( int ) Wincrypt.CALG_SCHANNEL_MASTER_HASH:
                    return "SCHANNEL_MASTER_HASH";

                case ( int ) Wincrypt.CALG_SCHANNEL_MAC_KEY:
                    return "SCHANNEL_MAC_KEY";

                case ( int ) Wincrypt.CALG_SCHANNEL_ENC_KEY:
                    return "SCHANNEL_ENC_KEY";

                case ( int ) Wincrypt.CALG_PCT1_MASTER:
                    return "PCT1_MASTER";

                case ( int ) Wincrypt.CALG_SSL2_MASTER:
                    return "SSL2_MASTER";

                case ( int ) Wincrypt.CALG_TLS1_MASTER:
                    return "TLS1_MASTER";

                case ( int ) Wincrypt.CALG_RC5:
                    return "RC5";

                case ( int ) Wincrypt.CALG_HMAC:
                    return "HMAC";

                case ( int ) Wincrypt.CALG_TLS1PRF:
                    return "TLS1PRF";

                case ( int ) Wincrypt.CALG_HASH_REPLACE_OWF:
                    return "HASH_REPLACE_OWF";

                // The sized AES identifiers and the generic AES identifier are separate cases, so
                // each one keeps its own label in the output.
                case ( int ) Wincrypt.CALG_AES_128:
                    return "AES_128";

                case ( int ) Wincrypt.CALG_AES_192:
                    return "AES_192";

                case ( int ) Wincrypt.CALG_AES_256:
                    return "AES_256";

                case ( int ) Wincrypt.CALG_AES:
                    return "AES";

                case ( int ) Wincrypt.CALG_SHA_256:
                    return "SHA_256";

                case ( int ) Wincrypt.CALG_SHA_384:
                    return "SHA_384";

                case ( int ) Wincrypt.CALG_SHA_512:
                    return "SHA_512";

                case ( int ) Wincrypt.CALG_ECDH:
                    return "ECDH";

                case ( int ) Wincrypt.CALG_ECDH_EPHEM:
                    return "ECDH_EPHEM";

                case ( int ) Wincrypt.CALG_ECMQV:
                    return "ECMQV";

                case ( int ) Wincrypt.CALG_ECDSA:
                    return "ECDSA";

                case ( int ) Wincrypt.CALG_NULLCIPHER:
                    return "NULLCIPHER";

                case ( int ) Wincrypt.CALG_THIRDPARTY_KEY_EXCHANGE:
                    return "THIRDPARTY_KEY_EXCHANGE";

                case ( int ) Wincrypt.CALG_THIRDPARTY_SIGNATURE:
                    return "THIRDPARTY_SIGNATURE";

                case ( int ) Wincrypt.CALG_THIRDPARTY_CIPHER:
                    return "THIRDPARTY_CIPHER";

                case ( int ) Wincrypt.CALG_THIRDPARTY_HASH:
                    return "THIRDPARTY_HASH";

                // An unlisted value n returns the decimal text of n. This means an unrecognised
                // key exchange still shows up in the summary as a number and is never dropped or
                // replaced by "Unknown".
                default:
                    return string.Format( "{0}", algType );
            }
        }
        #endregion // Copied from https://msdn.microsoft.com/en-us/library/ms867086.aspx

    }
}
