/*
 * Defines the argument objects passed to connection-related events: progress updates, a successful
 * connect, an error, a disconnect and information about a peer. Each class except
 * ConnectedEventArgs takes its data through its constructor and keeps it in properties whose
 * setters are not public, so handlers can only read it. ErrorEventArgs also derives one value,
 * RequiresTokenauth, from the auth-method text it was given.
 */
using System;
using System.Collections.Generic;

using Proxy.Mono.Utility.EvvorioCom;

namespace Proxy.Mono.Transport.EvvorioNetClient
{
    public class ConnectionProgressEventArgs : System.EventArgs
    {
        /// <summary>
        /// Set once by the constructor and exposed read-only through Progress.
        /// </summary>
        private NetSessionMgrDef.ProgressState progress;

        public ConnectionProgressEventArgs(NetSessionMgrDef.ProgressState Progress)
        {
            progress = Progress;
        }

        public NetSessionMgrDef.ProgressState Progress
        {
            get { return progress; }
        }
    }

    /// <summary>
    /// Carries no data; the event being raised is the whole message.
    /// </summary>
    public class ConnectedEventArgs : System.EventArgs
    {
    }

    public class ErrorEventArgs : System.EventArgs
    {
        /// <summary>
        /// Leaves Exception, SupportedAuthMethods and PimSignonInfo all null, so RequiresTokenauth
        /// is false.
        /// </summary>
        public ErrorEventArgs()
        {
            this.Exception = null;
        }

        /// <summary>
        /// SupportedAuthMethods and PimSignonInfo stay null here, so RequiresTokenauth is false.
        /// </summary>
        public ErrorEventArgs(Exception exception)
        {
            this.Exception = exception;
        }

        public ErrorEventArgs(Exception exception, string supportedAuthMethods, Dictionary<string, string> pimSignonInfo)
        {
            this.Exception = exception;
            this.SupportedAuthMethods = supportedAuthMethods;
            // The dictionary reference is kept as given, so later changes the caller makes to it
            // show through this property.
            this.PimSignonInfo = pimSignonInfo;
        }

        public Exception Exception { get; private set; }

        public string SupportedAuthMethods { get; private set; }

        public Dictionary<string, string> PimSignonInfo { get; private set; }

        /// <summary>
        /// True only for the exact, case-sensitive text ACCESSTOKEN; "accesstoken", a list such as
        /// "PASSWORD,ACCESSTOKEN", null or empty all give false.
        /// </summary>
        public Boolean RequiresTokenauth { get { return !String.IsNullOrEmpty(this.SupportedAuthMethods) && this.SupportedAuthMethods == "ACCESSTOKEN"; } }
    }

    public class DisconnectedEventArgs : System.EventArgs
    {
        public DisconnectedEventArgs(int hResult)
        {
            // Stored exactly as passed in.
            this.HResult = hResult;
        }

        public int HResult { get; private set; }
    }

    public class PeerInfoEventArgs : System.EventArgs
    {
        public PeerInfoEventArgs(
            Guid workstationId, Guid processId, string displayName, string programName, UInt16 asfProtocolVersion,
            PeerConnection connectionInfo, ProxyCertError acceptedCertError, string securityLevelString)
        {
            this.WorkstationId = workstationId;
            this.ProcessId = processId;
            this.DisplayName = displayName;
            this.ProgramName = programName;
            this.AsfProtocolVersion = asfProtocolVersion;
            this.ConnectionInfo = connectionInfo;
            this.AcceptedCertError = acceptedCertError;
            this.SecurityLevelString = securityLevelString;
        }

        /// <summary>
        /// Protected setters let derived classes change these values after construction, while
        /// other code can only read them.
        /// </summary>
        public Guid WorkstationId { get; protected set; }

        public Guid ProcessId { get; protected set; }

        public string DisplayName { get; protected set; }

        public string ProgramName { get; protected set; }

        public UInt16 AsfProtocolVersion { get; protected set; }

        public PeerConnection ConnectionInfo { get; protected set; }

        public ProxyCertError AcceptedCertError { get; protected set; }

        public string SecurityLevelString { get; protected set; }
    }
}
