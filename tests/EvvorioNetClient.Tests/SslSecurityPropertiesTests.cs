/*
 * Runs a real TLS 1.2 handshake over loopback with a throwaway self-signed certificate, then
 * checks the text SSLSecurityProperties.GetSecurityLevelString gives for each end. The client
 * string ends with the server certificate's subject, and the server string is the same text
 * without the " with ..." suffix.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Proxy.Mono.Transport.EvvorioNetClient;
using Xunit;

namespace EvvorioNetClient.Tests
{
    public class SslSecurityPropertiesTests
    {
        [Fact]
        public async Task DescribesBothSidesOfATls12Session()
        {
            using var rsa = RSA.Create(2048);
            var request = new CertificateRequest("CN=localhost", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            // The validity window spans a day either side of now so the certificate is current
            // when the handshake runs.
            using var certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));

            // Port 0 lets the OS pick a free port, which is then read back from LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            using var client = new TcpClient();
            await client.ConnectAsync(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
            using var accepted = await listener.AcceptTcpClientAsync();
            // Stopping the listener closes only the listening socket; the accepted connection
            // stays open.
            listener.Stop();

            // The callback returns true for any certificate, so the self-signed one passes client
            // validation.
            using var clientSsl = new SslStream(client.GetStream(), false, (s, c, ch, e) => true);
            using var serverSsl = new SslStream(accepted.GetStream());
            // Both handshakes must run concurrently; awaiting one side alone would wait forever
            // for the other.
            await Task.WhenAll(
                clientSsl.AuthenticateAsClientAsync("localhost", null, SslProtocols.Tls12, false),
                serverSsl.AuthenticateAsServerAsync(certificate, false, SslProtocols.Tls12, false));

            string clientSide = SSLSecurityProperties.GetSecurityLevelString(clientSsl);
            string serverSide = SSLSecurityProperties.GetSecurityLevelString(serverSsl);

            string keyExchange = clientSide.Split(' ')[0];
            // The first word must match a Wincrypt member once prefixed with CALG_; the full
            // string is the failure message.
            Assert.True(Enum.TryParse<Wincrypt>("CALG_" + keyExchange, out _), clientSide);
            Assert.EndsWith(" (TLS 1.2) with SSL certificate CN=localhost", clientSide);
            // The server string equals the client string cut at " with ", so it carries no
            // certificate suffix.
            Assert.Equal(clientSide.Substring(0, clientSide.IndexOf(" with ")), serverSide);
            // A null stream yields "Unknown" instead of throwing.
            Assert.Equal("Unknown", SSLSecurityProperties.GetSecurityLevelString(null));
        }
    }
}
