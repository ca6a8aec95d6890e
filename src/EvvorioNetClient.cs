/*
 * Plain settable property holders for connection details: ConnectionInfo holds protocol, port,
 * target and stream settings and nests a PeerConnectionInfo through Peer. No constructor or
 * validation runs, so each value starts at its type's default.
 */
using Proxy.Mono.Utility.EvvorioCom;
using Proxy.Mono.Transport.EvvorioNetClient.Asf;

namespace Proxy.Mono.Transport.EvvorioNetClient
{
	public class PeerConnectionInfo
	{
		public string Address { get; set; }

		public string Application { get; set; }

		public int ProtocolVersion { get; set; }

		public string WorkstationID { get; set; }

		public string ProcessID { get; set; }

		public string DisplayName { get; set; }

		public string ProgramName { get; set; }

		public bool IsEncrypted { get; set; }

		public string UserName { get; set; }

		public string AuthPackageName { get; set; }

		public ProxyCertError AcceptedCertError { get; set; }

		public string SecurityLevelString { get; set; }
	}

	public class ConnectionInfo
	{
		public string Protocol { get; set; }

		public int Port { get; set; }

		public string Station { get; set; }

		public string Application { get; set; }

		public string PeerApplication { get; set; }

		public string Reference { get; set; }

		public string TargetItem { get; set; }

		public ItemNameType TargetItemType { get; set; }

		public MediumType ReadableStream { get; set; }

		public MediumType WritableStream { get; set; }

		public int OutgoingMediumRequestedVersion { get; set; }

		public int ProtocolVersion { get; set; }

		/// <summary>
		/// ProtocolVersion and ActualProtocolVersion are stored independently; nothing here keeps
		/// them in step.
		/// </summary>
		public int ActualProtocolVersion { get; set; }

		public ProxyCertError CertErrorWithAction { get; set; }

		/// <summary>
		/// Null until assigned, so readers must check it before reaching into peer details.
		/// </summary>
		public PeerConnectionInfo Peer { get; set; }
	}

	public class BandwidthDef
	{
		/// <summary>
		/// A negative value, so it cannot equal any zero or positive limit.
		/// </summary>
		public const int UNRESTRICTED_BANDWIDTH = -1;
	}
}
