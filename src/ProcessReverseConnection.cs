using System;

using Proxy.Mono.Transport.Security;

using Proxy.Mono.Utility.EvvorioCom;
using Proxy.Mono.Utility.EvvorioLog;

namespace Proxy.Mono.Transport.EvvorioNetClient
{
	/// <summary>
	/// High-level object to encapsulate outgoing client connection and data logic.
	/// </summary>
	internal class ProcessReverseConnection : ProcessConnectionBase
	{
		/// <summary>
		/// Created on first use by the Log property.
		/// </summary>
		private InstanceLogger instanceLogger;

		// Create a new reverse connection object.
		public ProcessReverseConnection(Guid id, ICryptoV6 cryptography, string networkname)
			: base(id, cryptography, networkname)
		{
			Log.WriteInfo(ProxySev.DEBUG_2, "ProcessReverseConnection(id: {0}, networkname: {1})",
				id, networkname
			);
		}

		/// <summary>
		/// Starts the process to connect to the remote target.
		/// </summary>
		/// Make a reverse (outgoing) connection to the application.
		public void StartReverseConnection(string Protocol, int Port, string Application,
			string Station, string Reference, string Item,
			Asf.MediumType ReadableStream, Asf.MediumType WritableStream,
			int ReadableStreamProtocolVersion, IAuthenticationProxy AuthProxy,
			ProxyCertError CertError, bool autoStart, bool autoStop,
			Guid? WorkstationID = null)
		{
			// Create a connection app, but don't start it yet.
			this.CreateApplication(false, autoStart, autoStop);

			// Make the reverse connection.
			ClientApp.StartReverseConnection(Protocol, Port, Application, Station, Reference, Item,
				ReadableStream, WritableStream, ReadableStreamProtocolVersion, AuthProxy, CertError,
				WorkstationID);
		}

		private InstanceLogger Log
		{
			get
			{
				if (instanceLogger == null)
				{
					instanceLogger = new InstanceLogger(Debug.Log, this);
				}
				return instanceLogger;
			}
		}

	}
}
