using System;

namespace Proxy.Mono.Transport.EvvorioNetClient
{
	/// <summary>
	/// Event argument for HandshakeComplete
	/// </summary>
	public class WireProtocolHandshakeCompleteEventArgs : EventArgs
	{
		/// <summary>
		/// Create an instance of WireProtocolHandshakeCompleteEventArgs
		/// </summary>
		public WireProtocolHandshakeCompleteEventArgs() {
		}
	}

	/// <summary>
	/// Event argument for ConnectProgress.  It contains the
	/// progress code.
	/// </summary>
	public class WireProtocolConnectProgressEventArgs : EventArgs
	{
		/// <summary>
		/// Create an instance of WireProtocolConnectProgressEventArgs
		/// </summary>
		public WireProtocolConnectProgressEventArgs(NetSessionMgrDef.ProgressState Progress)
		{
			// The parameter shares the property name, so 'this.' is needed to set the property
			// rather than the argument.
			this.Progress = Progress;
		}

		/// <summary>Progress State - Progress state as passed from the WireProtocol</summary>
		public NetSessionMgrDef.ProgressState Progress { get; protected set; }
	}
	
	/// <summary>
	/// EventArgs for the WireProtocolError event.
	/// </summary>
	public class WireProtocolErrorEventArgs : EventArgs
	{
		/// <summary>
		/// Create an instance of WireProtocolErrorEventArgs
		/// </summary>
		public WireProtocolErrorEventArgs()
		{
			// A null Exception means the error was not tied to a caught exception.
			Exception = null;
		}

		/// <summary>
		/// Create an instance of WireProtocolErrorEventArgs
		/// </summary>
		public WireProtocolErrorEventArgs(Exception Exception)
		{
			this.Exception = Exception;
		}

		/// <summary>Exception - instance of exception where this protocol error was detected if applicable</summary>
		public Exception Exception { get; protected set; }
	}

	/// <summary>
	/// EventArgs for the WireProtocolDisconnect event.
	/// </summary>
	public class WireProtocolDisconnectedEventArgs : EventArgs
	{
		/// <summary>
		/// Create an instance of WireProtocolDisconnectedEventArgs
		/// </summary>
		public WireProtocolDisconnectedEventArgs(int hResult)
		{
			// The value uses the HRESULT convention, where negative values mean failure.
			HResult = hResult;
		}
		
		/// <summary>hResult - Cause of disconnect</summary>
		public int HResult { get; private set; }
	}
}
