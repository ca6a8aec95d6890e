using System;
using System.Threading;
using System.Threading.Tasks;

using Nito.AsyncEx;
using Proxy.Mono.Utility.EvvorioCom;
using Proxy.Mono.Transport.EvvorioNetClient.Asf;

namespace Proxy.Mono.Transport.EvvorioNetClient
{
	/// <summary>
	/// EventArgs for the WireProtocolReqApplication event.
	/// </summary>
	public class WireProtocolReqApplicationEventArgs : EventArgs
	{
		/// <summary>
		/// Create an instance of WireProtocolReqApplicationEventArgs
		/// </summary>
		public WireProtocolReqApplicationEventArgs(string Application)
		{
			this.Application = Application;
		}
		
		/// <summary>Application - Application requested by the Peer</summary>
		public string Application { get; protected set; }
	}

	/// <summary>
	/// EventArgs for the WireProtocolPeerAppSinkAttached event.
	/// </summary>
	public class WireProtocolPeerAppSinkAttachedEventArgs : EventArgs
	{
		/// <summary>
		/// Create an instance of WireProtocolPeerAppSinkAttachedEventArgs
		/// </summary>
		public WireProtocolPeerAppSinkAttachedEventArgs(string PeerApplication)
		{
			this.PeerApplication = PeerApplication;
		}
		
		/// <summary>PeerApplication - Name of the peer appliction sink attached</summary>
		public string PeerApplication { get; protected set; }
	}

	/// <summary>
	/// EventArgs for the WireProtocolTime event.
	/// </summary>
	public class WireProtocolTimeEventArgs : EventArgs
	{
		/// <summary>
		/// Create an instance of WireProtocolTimeEventArgs
		/// </summary>
		public WireProtocolTimeEventArgs(uint Milliseconds)
		{
			this.Milliseconds = Milliseconds;
		}

		/// <summary>Milliseconds - Clock tick report from local peer</summary>
		public uint Milliseconds { get; protected set; }
	}

	/// <summary>
	/// EventArgs for the WireProtocolTick event.
	/// </summary>
	public class WireProtocolTickEventArgs : EventArgs
	{
		/// <summary>
		/// Create an instance of WireProtocolTickEventArgs
		/// </summary>
		public WireProtocolTickEventArgs(uint DeltaHundreths)
		{
			this.DeltaHundreths = DeltaHundreths;
		}
		
		/// <summary>DeltaHundreths - Clock tick report from local peer</summary>
		public uint DeltaHundreths { get; protected set; }
	}

	/// <summary>
	/// EventArgs for the WireProtocolFyiSessionLength event.
	/// </summary>
	public class WireProtocolFyiSessionLengthEventArgs : EventArgs
	{
		/// <summary>
		/// Create an instance of WireProtocolFyiSessionLengthEventArgs
		/// </summary>
		public WireProtocolFyiSessionLengthEventArgs(uint SessionLength)
		{
			this.SessionLength = SessionLength;
		}
		
		/// <summary>SessionLength - Length of remote user's session in minutes.</summary>
		public uint SessionLength { get; protected set; }
	}

	/// <summary>
	/// EventArgs for the WireProtocolysFyiVersionDetail event.
	/// </summary>
	public class WireProtocolysFyiVersionDetailEventArgs : EventArgs
	{
		/// <summary>
		/// Create an instance of WireProtocolysFyiVersionDetailEventArgs
		/// </summary>
		public WireProtocolysFyiVersionDetailEventArgs(ushort PlatformId, ushort ProductId, ushort[] SoftwareVersion)
		{
			this.PlatformId = PlatformId;
			this.ProductId = ProductId;
			this.SoftwareVersion = SoftwareVersion;
		}

		/// <summary>PlatformId - Platform identifier of the Peer</summary>
		public ushort PlatformId { get; protected set; }

		/// <summary>ProductId - Peer's Product Type </summary>
		public ushort ProductId { get; protected set; }

		/// <summary>SoftwareVersion - Version of the Peer's software</summary>
		public ushort[] SoftwareVersion { get; protected set; }
	}

	/// <summary>
	/// EventArgs for the WireProtocolFyiControlId event.
	/// </summary>
	public class WireProtocolFyiControlIdEventArgs : EventArgs
	{
		/// <summary>
		/// Create an instance of WireProtocolFyiControlIdEventArgs
		/// </summary>
		public WireProtocolFyiControlIdEventArgs(Int64 ControlId)
		{
			this.ControlId = ControlId;
			// IsGuid tells which of ControlId or ControlIdGuid is filled; the other keeps its
			// default value.
			this.IsGuid = false;
		}

		/// <summary>
		/// Create an instance of WireProtocolFyiGuidControlIdEventArgs
		/// </summary>
		public WireProtocolFyiControlIdEventArgs(Guid ControlId)
		{
			// ControlId stays 0 here, so readers must check IsGuid before reading either
			// identifier.
			this.ControlIdGuid = ControlId;
			this.IsGuid = true;
		}

		/// <summary>ControlId - ID for this session as set by the sender. </summary>
		public Int64 ControlId { get; protected set; }

		/// <summary>ControlIdGuid - ID for this session as set by the sender. </summary>
		public Guid ControlIdGuid { get; protected set; }


		/// <summary>IsGuid - is this a Guid</summary>
		public Boolean IsGuid { get; protected set; }
	}

	/// <summary>
	/// EventArgs for the WireProtocolFyiShowMessage event.
	/// </summary>
	public class WireProtocolFyiShowMessageEventArgs : EventArgs
	{
		/// <summary>
		/// Create an instance of WireProtocolFyiShowMessageEventArgs
		/// </summary>
		public WireProtocolFyiShowMessageEventArgs(uint Info, ushort Count, string Message)
		{
			this.Info = Info;
			this.Count = Count;
			this.Message = Message;
		}

		/// <summary>Info - Information flags - currently unused</summary>
		public uint Info { get; protected set; }
		
		/// <summary>Count - Length of the message field</summary>
		public ushort Count { get; protected set; }
		
		/// <summary>Message - The text of the string received from peer </summary>
		public string Message { get; protected set; }
	}

	/// <summary>
	/// EventArgs for the WireProtocolFyiErrorCode event.
	/// </summary>
	public class WireProtocolFyiErrorCodeEventArgs : EventArgs
	{
		/// <summary>
		/// Create an instance of WireProtocolFyiErrorCodeEventArgs
		/// </summary>
		public WireProtocolFyiErrorCodeEventArgs(Int32 ErrorCode)
		{
			this.ErrorCode = ErrorCode;
		}

		/// <summary>ErrorCode - Fatal error code from peer</summary>
		public Int32 ErrorCode { get; protected set; }


	}

	/// <summary>
	/// EventArgs for the WireProtocolFyiNonFatalError event.
	/// </summary>
	public class WireProtocolFyiNonFatalErrorEventArgs : EventArgs
	{
		/// <summary>
		/// Create an instance of WireProtocolFyiNonFatalErrorEventArgs
		/// </summary>
		public WireProtocolFyiNonFatalErrorEventArgs(uint RequestType, uint ErrorCode)
		{
			this.ErrorCode = ErrorCode;
			this.RequestType = RequestType;
		}

		/// <summary>RequestType - Message type of offending message</summary>
		public uint RequestType { get; protected set; }

		/// <summary>ErrorCode - Error code of offending message</summary>
		public uint ErrorCode { get; protected set; }
	}

	/// <summary>
	/// EventArgs for the WireProtocolFyiTrialInformation event.
	/// </summary>
	public class WireProtocolFyiTrialInformationEventArgs : EventArgs
	{
		/// <summary>
		/// Create an instance of WireProtocolFyiTrialInformationEventArgs
		/// </summary>
		public WireProtocolFyiTrialInformationEventArgs(DateTime TrialExpirationDate, int ProductType)
		{
			this.TrialExpirationDate = TrialExpirationDate;
			this.ProductType = ProductType;
		}

		/// <summary>TrialExpirationDate - The date that this trial expires</summary>
		public DateTime TrialExpirationDate { get; protected set; }

		/// <summary>ProductType - The product type</summary>
		public int ProductType { get; protected set; }
	}
	
	/// <summary>
	/// EventArgs for the WireProtocolEncryption event.
	/// </summary>
	public class WireProtocolEncryptionEventArgs : EventArgs
	{
		/// <summary>
		/// Create an instance of WireProtocolEncryptionEventArgs
		/// </summary>
		public WireProtocolEncryptionEventArgs(UInt16 Flags)
		{
			this.Flags = Flags;
		}

		/// <summary>Flags - Flags set with this encryption message</summary>
		public UInt16 Flags { get; protected set; }
	}

	/// <summary>
	/// EventArgs for the WireProtocolPeerInfo event.
	/// </summary>
	public class WireProtocolPeerInfoEventArgs : EventArgs
	{
		/// <summary>
		/// Create an instance of WireProtocolPeerInfoEventArgs
		/// </summary>
		public WireProtocolPeerInfoEventArgs(
			Guid workstationId, Guid processId, string displayName,
			string programName, UInt16 asfProtocolVersion,
			PeerConnection connectionInfo,
			ProxyCertError acceptedCertError,
			string securityLevelString)
		{
			WorkstationId = workstationId;
			ProcessId = processId;
			DisplayName = displayName;
			ProgramName = programName;
			AsfProtocolVersion = asfProtocolVersion;
			ConnectionInfo = connectionInfo;
			AcceptedCertError = acceptedCertError;
			SecurityLevelString = securityLevelString;
		}
		
		/// <summary>WorkstationId - Workstation ID of the remote peer</summary>
		public Guid WorkstationId { get; protected set; }
		
		/// <summary>ProcessId - Process ID of the remote peer</summary>
		public Guid ProcessId { get; protected set; }
		
		/// <summary>DisplayName - Display name of the remote peer</summary>
		public string DisplayName { get; protected set; }
		
		/// <summary>ProgramName - Program name of the remote peer</summary>
		public string ProgramName { get; protected set; }
		
		/// <summary>AsfProtocolVersion - ASF protocol version of the remote peer</summary>
		public UInt16 AsfProtocolVersion { get; protected set; }

		/// <summary>ConnectionInfo - Connection information (address, port, protocol, bandwidth limit)</summary>
		public PeerConnection ConnectionInfo { get; protected set; }

		/// <summary>AcceptedCertError - Certificate error accepted by connecter</summary>
		public ProxyCertError AcceptedCertError { get; private set; }

		/// <summary>SecurityLevelString - String representation of security level for display.
		/// Should be one of Not Encrypted, SSL (Host Verified), SSL (Authenticated), or
		/// SSL (Client && Host Verified).</summary>
		public string SecurityLevelString { get; private set; }
	}
	
	/// <summary>
	/// EventArgs describing a viewer entering the shared session.
	/// </summary>
	public class WireProtocolViewerEnteredJointArgs : EventArgs
	{
		/// <summary>
		/// Only AppId_I64 is set here, and AppIdIsGuid tells the reader which AppId field to use.
		/// </summary>
		public WireProtocolViewerEnteredJointArgs(long AppId, Int32 TypeFlags, Guid WksId, Guid ProcessId, string DisplayName, string AuthenticatedName, string Protocol, string Address)
		{
			this.AppIdIsGuid = false;
			this.AppId_I64 = AppId;
			this.TypeFlags = TypeFlags;
			this.WksId = WksId;
			this.ProcessId = ProcessId;
			this.DisplayName = DisplayName;
			this.AuthenticatedName = AuthenticatedName;
			this.Protocol = Protocol;
			this.Address = Address;
		}
		/// <summary>
		/// This overload has a different parameter order, with TypeFlags after the Guids, so
		/// overload resolution depends on the type of AppId.
		/// </summary>
		public WireProtocolViewerEnteredJointArgs(Guid AppId, Guid WksId, Guid ProcessId, Int32 TypeFlags, string DisplayName, string AuthenticatedName, string Protocol, string Address)
		{
			this.AppIdIsGuid = true;
			this.AppId_Guid = AppId;
			this.TypeFlags = TypeFlags;
			this.WksId = WksId;
			this.ProcessId = ProcessId;
			this.DisplayName = DisplayName;
			this.AuthenticatedName = AuthenticatedName;
			this.Protocol = Protocol;
			this.Address = Address;
		}
		public bool AppIdIsGuid { get; private set; }
		public long AppId_I64 { get; private set; }
		public Guid AppId_Guid { get; private set; }
		public Int32 TypeFlags { get; private set; }
		public Guid WksId { get; private set; }
		public Guid ProcessId { get; private set; }
		public string DisplayName { get; private set; }
		public string AuthenticatedName { get; private set; }
		public string Protocol { get; private set; }
		public string Address { get; private set; }
	}

	/// <summary>
	/// EventArgs describing a viewer leaving the shared session.
	/// </summary>
	public class WireProtocolViewerLeftJointArgs : WireProtocolViewerEnteredJointArgs
	{
		/// <summary>
		/// A leaving viewer carries the same fields as an entering one, so both constructors pass
		/// straight through to the base class.
		/// </summary>
		public WireProtocolViewerLeftJointArgs(long AppId, Int32 TypeFlags, Guid WksId, Guid ProcessId, string DisplayName, string AuthenticatedName, string Protocol, string Address) :
			base(AppId, TypeFlags, WksId, ProcessId, DisplayName, AuthenticatedName, Protocol, Address)
		{
		}
		public WireProtocolViewerLeftJointArgs(Guid AppId, Guid WksId, Guid ProcessId, Int32 TypeFlags, string DisplayName, string AuthenticatedName, string Protocol, string Address) :
			base(AppId, WksId, ProcessId, TypeFlags, DisplayName, AuthenticatedName, Protocol, Address)
		{
		}
	}

	/// <summary>
	/// EventArgs for the WireProtocolRequestAutocheckpoint event.
	/// </summary>
	public class WireProtocolRequestAutocheckpoint : EventArgs
	{
		/// <summary>
		/// Create an instance of WireProtocolRequestAutocheckpoint
		/// </summary>
		public WireProtocolRequestAutocheckpoint(UInt16 idAlgorithm, UInt32 minCheckpointBytes, UInt32 maxCheckpointBytes, UInt32 checkpointSeconds)
		{
			this.IdAlgorithm = idAlgorithm;
			this.MinCheckpointBytes = minCheckpointBytes;
			this.MaxCheckpointBytes = maxCheckpointBytes;
			this.CheckpointSeconds = checkpointSeconds;
		}
		
		/// <summary>Id of algorithm to use for checkpoiting.</summary>
		public UInt16 IdAlgorithm { get; private set; }

		// Minimum number of bytes before doing checkpoint
		public UInt32 MinCheckpointBytes { get; private set; }

		// Maximum number of bytes before doing checkpoint
		public UInt32 MaxCheckpointBytes { get; private set; }

		// interval in seconds to look for checkpoint
		public UInt32 CheckpointSeconds { get; private set; }
	}

	/// <summary>
	/// EventArgs for the WireProtocolPauseTime event.
	/// </summary>
	public class WireProtocolPauseTime : EventArgs
	{
		/// <summary>
		/// Create an instance of WireProtocolPauseTime
		/// </summary>
		public WireProtocolPauseTime(int flags, byte textAttributes, byte whitespaceAttributes, long pauseID, string message)
		{
			Flags = flags;
			TextAttributes = textAttributes;
			WhitespaceAttributes = whitespaceAttributes;
			PauseID = pauseID;
			Message = message;
		}
		
		/// <summary>For extensibility ignore for now</summary>
		public int Flags { get; private set; }

		/// <summary>TextAttributes - Color attributes for text (foreground/background)</summary>
		public byte TextAttributes { get; private set; }
		
		/// <summary>WhitespaceAttributes - Color attributes for whitespace (foreground/background)</summary>
		public byte WhitespaceAttributes { get; private set; }
		
		/// <summary>PauseID - Unique ID for this pause as generated by the sender</summary>
		public long PauseID { get; private set; }

		/// <summary>Message - Message tp be positioned on screen during pause</summary>
		public string Message { get; private set; }
	}

	/// <summary>
	/// EventArgs for the WireProtocolResumeTime event.
	/// </summary>
	public class WireProtocolResumeTime : EventArgs
	{
		/// <summary>
		/// Create an instance of WireProtocolResumeTime
		/// </summary>
		public WireProtocolResumeTime(long pauseID)
		{
			PauseID = pauseID;
		}
		
		/// <summary>PauseID - Unique ID for this pause as generated by the sender</summary>
		public long PauseID { get; private set; }
	}

	/// <summary>
	/// EventArgs for the WireProtocolScreenParameters
	/// </summary>
	public class WireProtocolScreenParameters : EventArgs
	{
		/// <summary>
		/// Create an instance of WireProtocolScreenParameters
		/// used when server wants the client to use the host's settings.
		/// </summary>
		/// <param name="overrideHostSettings">True if settings defined here must override host settings</param>
		public WireProtocolScreenParameters(bool overrideHostSettings)
		{
			OverrideHostSettings = overrideHostSettings;
		}

		/// <summary>
		/// Create an instance of WireProtocolScreenParameters
		/// </summary>
		/// <param name="overrideHostSettings">True if settings defined here must override host settings</param>
		/// <param name="preferUserMode">Prefer User Mode (false - Prefer Host Mode)</param>
		/// <param name="imageType">Image type PNG_COMPRESS (1) or JPEG_COMPRESS (2)</param>
		/// <param name="imageQuality">Image quality for JPEG image (1-99)</param>
		/// <param name="captureFreq">Capture frequency (in Hz)</param>
		/// <param name="fgFreq">Viewer form foreground frequency (in Hz)</param>
		/// <param name="bgFreq">Viewer form background frequency (in Hz)</param>
		/// <param name="bandwidthLimit">Peer bandwidth limit (in kappsec)</param>
		public WireProtocolScreenParameters(bool overrideHostSettings,
			bool preferUserMode,
			int  imageType,
			int  imageQuality,
			int  captureFreq,
			int  fgFreq,
			int  bgFreq,
			int  bandwidthLimit)
		{
			OverrideHostSettings = overrideHostSettings;
			PreferUserMode = preferUserMode;
			ImageType = imageType;
			ImageQuality = imageQuality;
			CaptureFreq = captureFreq;
			FgFreq = fgFreq;
			BgFreq = bgFreq;
			BandwidthLimit = bandwidthLimit;
		}
		
		/// <summary>OverrideHostSettings - True if the values defined here must override the host's settings from a machine/user level perspective</summary>
		public bool OverrideHostSettings { get; private set; }

		/// <summary>PreferUserMode - Prefer User Mode - true to prefer user mode to machine mode settings</summary>
		public bool PreferUserMode { get; private set; }

		/// <summary>ImageType - Image type PNG_COMPRESS (1) or JPEG_COMPRESS (2)</summary>
		public int ImageType { get; private set; }

		/// <summary>ImageQuality - in the  range of 1-99 (1 lowest quality, 99 highest quality)</summary>
		public int ImageQuality { get; private set; }

		/// <summary>CaptureFreq - capture frequency in Hz</summary>
		public int CaptureFreq { get; private set; }

		/// <summary>FgFreq - foreground frequency in Hz</summary>
		public int FgFreq { get; private set; }

		/// <summary>BgFreq - Background frequency in Hz</summary>
		public int BgFreq { get; private set; }

		/// <summary>BandwidthLimit - Bandwidth limit in kilo bytes per second</summary>
		public int BandwidthLimit { get; private set; }
	}

	/// <summary>
	/// EventArgs for the WireProtocolRestrictRights event.
	/// </summary>
	public class WireProtocolRestrictRights : EventArgs
	{
		/// <summary>
		/// Create an instance of WireProtocolRestrictRights
		/// </summary>
		public WireProtocolRestrictRights(UInt32 RightsMask)
		{
			this.RightsMask = RightsMask;
		}
		
		/// <summary>RightsMask - Bit mask representing the rights requested</summary>
		public UInt32 RightsMask { get; protected set; }
	}
	
	/// <summary>
	/// EventArgs for the WireProtocolRestrictRights event.
	/// </summary>
	public class WireProtocolRestrictRightsExtended : EventArgs
	{
		/// <summary>
		/// Create an instance of WireProtocolRestrictRightsExtended
		/// </summary>
		public WireProtocolRestrictRightsExtended(UInt32 ServiceRightsMask, UInt32 AdminRightsMask)
		{
			this.ServiceRightsMask = ServiceRightsMask;
			this.AdminRightsMask = AdminRightsMask;
		}
		
		/// <summary>ServiceRightsMask - Bit mask representing the service rights requested</summary>
		public UInt32 ServiceRightsMask { get; protected set; }

		/// <summary>AdminRightsMask - Bit mask representing the administrative rights requested</summary>
		public UInt32 AdminRightsMask { get; protected set; }
	}

	/// <summary>
	/// EventArgs for the WireProtocolRequestCommand event.
	/// </summary>
	public class WireProtocolRequestCommand : EventArgs
	{
		/// <summary>
		/// Create an instance of WireProtocolRequestCommand
		/// </summary>
		public WireProtocolRequestCommand(ASF_MED_REQ_COMMAND cmd)
		{
			this.Medium = cmd.medctl.medium;
			// The first data byte holds the request code, and the whole buffer, that byte
			// included, is copied into Data.
			this.Request = (NetSessionMgrDef.MediumRequestCommand)cmd.data[0];
			// Data is always 240 bytes long; a source longer than that makes BlockCopy throw, and
			// a shorter one leaves the rest as zeros.
			this.Data = new byte[240];
			System.Buffer.BlockCopy(cmd.data, 0, this.Data, 0, cmd.data.Length);
		}

		/// <summary>
		/// Create an instance of WireProtocolRequestCommand
		/// </summary>
		public WireProtocolRequestCommand(MediumType med, NetSessionMgrDef.MediumRequestCommand req, byte[] reqdata)
		{
			this.Medium = med;
			this.Request = req;
			this.Data = new byte[240];
			// reqdata must not be longer than 240 bytes, otherwise BlockCopy throws
			// ArgumentException.
			System.Buffer.BlockCopy(reqdata, 0, this.Data, 0, reqdata.Length);
		}

		/// <summary>Medium - Medium for this request</summary>
		public MediumType Medium { get; private set; }
		public NetSessionMgrDef.MediumRequestCommand Request { get; private set; }
		public Byte[] Data { get; private set; }
	}

	public static class NitoAsyncExtensions
	{
		// Reset the AsyncEvent by consuming its signal if it is set.
		public static void Reset(this AsyncAutoResetEvent evt)
		{
			if (!evt.IsSet)
				return;
			// A token that is already cancelled makes Wait take the signal if one is set and
			// return at once; it never blocks.
			var cts = new CancellationTokenSource();
			cts.Cancel();
			try
			{
				// If another waiter takes the signal first, the wait sees the cancelled token and
				// throws, and that exception is ignored.
				evt.Wait(cts.Token);
			}
			catch (TaskCanceledException)
			{
			}
		}

		/// <summary>
		/// Gives a task that ends with the task, or is cancelled when the token fires.
		/// </summary>
		public static Task Attach(this Task task, CancellationToken cancellationToken)
		{
			return task.WaitAsync(cancellationToken);
		}

		/// <summary>
		/// Gives a task that ends with the task, or throws TimeoutException when the time runs out;
		/// -1 ms never times out.
		/// </summary>
		public static Task TimeoutAfter(this Task task, TimeSpan timeout)
		{
			return task.WaitAsync(timeout);
		}
	}

	public class ProtocolAndPort
	{
		public ProtocolAndPort(string protocol, int port)
		{
			Protocol = protocol;
			Port = port;
		}

		public ProtocolAndPort(string protocol, string port)
		{
			Protocol = protocol;
			// A port string that is not a number makes Int32.Parse throw, unlike the
			// "protocol|port" constructor, which falls back to 0.
			Port = Int32.Parse(port);
		}

		public ProtocolAndPort(string protocolandport)
		{
			// Parses text such as "TCP|2303"; anything after a second '|' is ignored.
			char[] separators = { '|' };
			string[] tokens = protocolandport.Split(separators);

			Protocol = tokens[0];
			if (tokens.Length > 1)
			{
				UInt16 port;
				// A missing, non-numeric or out-of-range port (over 65535) becomes 0, which
				// ToString reads as no port.
				Port = UInt16.TryParse(tokens[1], out port) ? port : 0 ;
				return;
			}
			Port = 0;
		}

		public string Protocol { get; set; }
		public int Port { get; set; }

		public override string ToString()
		{
			// A port of 0 is dropped, so "TCP|0" round-trips to "TCP".
			if (Port == 0)
				return Protocol;
			return string.Format("{0}|{1}", Protocol, Port.ToString());
		}
	}
}
