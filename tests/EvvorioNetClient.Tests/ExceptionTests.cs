/*
 * Checks exception messages, their HResult codes and logging, and two helpers:
 * ErrorEventArgs.RequiresTokenauth and ProgressStateStrings. Resource texts are compared as
 * literals. Error-code texts are built with Marshal.GetExceptionForHR so they match the running
 * framework's wording.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Proxy.Mono.Transport.EvvorioNetClient;
using Proxy.Mono.Transport.EvvorioNetClient.NetSessionMgrDef;
using Proxy.Mono.Utility.EvvorioCom;
using Xunit;

namespace EvvorioNetClient.Tests
{
    public class ExceptionTests
    {
        /// <summary>
        /// Trace.WriteLine(message, category) reaches a listener as "category: message", and the
        /// assertions below search for that form.
        /// </summary>
        private class LineListener : TraceListener
        {
            public ConcurrentQueue<string> Lines = new ConcurrentQueue<string>();
            public override void Write(string message) => Lines.Enqueue(message);
            public override void WriteLine(string message) => Lines.Enqueue(message);
        }

        [Fact]
        public void MessagesComeFromTheStringResource()
        {
            Assert.Equal("The user account specified in the connection does not have access to view the remote screen.",
                new AccessDeniedException().Message);
            Assert.Equal("An unexpected protocol error occured connecting to the remote system: bad header.",
                new AsfProtocolError("bad header").Message);
        }

        [Fact]
        public void FyiErrorMessageIsTheResourceTextFollowedByTheCodeText()
        {
            // The expected message is the resource text followed directly by the code's text with
            // no separator; ErrorCode is the unsigned form, HResult the same bits signed.
            var error = new FyiErrorException(unchecked((int)0x80070005));

            Assert.Equal("The connection was closed due to a request from the responding system."
                + Marshal.GetExceptionForHR(unchecked((int)0x80070005)).Message, error.Message);
            Assert.Equal(0x80070005u, error.ErrorCode);
            Assert.Equal(unchecked((int)0x80070005), error.HResult);
        }

        [Fact]
        public void DenialAndCertificateErrorsCarryTheirHResult()
        {
            var certError = new ProxyCertError { Error = unchecked((int)0x800B0109) };

            // CredentialsDeniedException keeps its code as HResult, while
            // UntrustedCertificateException takes HResult from CertError.Error and keeps that same
            // object.
            Assert.Equal(unchecked((int)0xC004C011), new CredentialsDeniedException(unchecked((int)0xC004C011)).HResult);
            var untrusted = new UntrustedCertificateException(certError);
            Assert.Equal(certError.Error, untrusted.HResult);
            Assert.Same(certError, untrusted.CertError);
        }

        [Fact]
        public void EveryExceptionIsLoggedWhenBuiltButTransportClosed()
        {
            var listener = new LineListener();
            // Trace.Listeners is global, so the listener is removed in finally; otherwise a
            // failure would leave it collecting other tests' output.
            Trace.Listeners.Add(listener);
            try
            {
                new GenericException("generic failure 4711");
                new NetSessionMgrException(unchecked((int)0x80070005));
                // Constructing alone is expected to log, except for TransportClosedException,
                // which must not appear.
                new TransportClosedException();
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }

            Assert.Contains(listener.Lines, line => line.Contains("GenericException") && line.Contains("generic failure 4711"));
            // The text is strings.Error_NetSessionMgr_Formatted filled with
            // HRESULT.GetProxyErrorString, logged under the type name as category.
            Assert.Contains(listener.Lines, line => line.Contains("NetSessionMgrException: A connection management error occurred: "
                + Marshal.GetExceptionForHR(unchecked((int)0x80070005)).Message));
            Assert.DoesNotContain(listener.Lines, line => line.Contains("Transport closed."));
        }

        /// <summary>
        /// Only the exact value "ACCESSTOKEN" gives true; a list containing another method, or
        /// null, gives false.
        /// </summary>
        [Theory]
        [InlineData("ACCESSTOKEN", true)]
        [InlineData("ACCESSTOKEN,NTLM", false)]
        [InlineData(null, false)]
        public void RequiresTokenauthOnlyForExactlyAccessToken(string methods, bool expected)
        {
            Assert.Equal(expected, new ErrorEventArgs(null, methods, null).RequiresTokenauth);
        }

        [Fact]
        public void ProgressStateTextComesFromTheResource()
        {
            Assert.Equal("Connecting to the destination computer",
                ProgressStateStrings.ToString(ProgressState.NSMPROGRESSSTATE_CONNECTING_VIA_PROXY));
            // An undefined state value gives an empty string rather than throwing.
            Assert.Equal("", ProgressStateStrings.ToString((ProgressState)99));
        }
    }
}
