/*
 * Runs two demos. First it registers a caller-made TCP transport with TransportManager and has
 * ClientApplication.StartReverseConnection connect it to a loopback listener on a free port. Then
 * it pushes 600 random bytes through a bandwidth-limited RingBufferStream while a background task
 * reads them out. The listener must be started before the connect call, because TcpClient.Connect
 * is synchronous and needs a listening port.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

using Proxy.Mono.Transport.EvvorioNetClient;
using Proxy.Mono.Utility.EvvorioCom;

namespace Example
{
    /// <summary>
    /// The caller's own TCP transport: the library holds none, so it is registered here.
    /// </summary>
    class TcpTransport : ITransport, ITransportFactory
    {
        public TcpClient Client { get; } = new TcpClient();

        /// <summary>
        /// Create returns this for any protocol, so every connection made through the manager uses
        /// this one TcpClient.
        /// </summary>
        public ITransport Create(TransportProtocols Protocol) => this;

        public void Connect(PeerConnection Peer) => Client.Connect(Peer.Address.Name, Peer.Address.Port);
    }

    class Program
    {
        static async Task Main()
        {
            var transport = new TcpTransport();
            TransportManager.Instance.RegisterTransportFactory(TransportProtocols.TCP, transport);

            // Port 0 lets the system choose a free port, which is read back on the next lines.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Accepting starts before the connect, so the awaited task completes with exactly that
            // connection.
            Task<TcpClient> accepted = listener.AcceptTcpClientAsync();

            new ClientApplication().StartReverseConnection("TCP", port, "example", "@127.0.0.1", "", "",
                default, default, 1, null, new ProxyCertError());
            using (TcpClient peer = await accepted)
                Console.WriteLine("Listener accepted a connection from {0}", peer.Client.RemoteEndPoint);
            transport.Client.Dispose();
            listener.Stop();

            var stream = new RingBufferStream(128);
            stream.SetBandwidth(24000);
            byte[] data = new byte[600];
            new Random(1).NextBytes(data);

            // The ring holds 128 bytes, so the 600-byte write below can only finish while this
            // reader drains it; Read may return fewer bytes than asked, hence the running total.
            Task<int> reader = Task.Run(() =>
            {
                int total = 0;
                byte[] buffer = new byte[100];
                while (total < data.Length)
                    total += stream.Read(buffer, 0, buffer.Length);
                return total;
            });
            stream.Write(data, 0, data.Length);
            Console.WriteLine("{0} bytes went through the ring buffer stream", await reader);
        }
    }
}
