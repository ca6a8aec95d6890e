/*
 * Defines the exception types the network client raises. Each derives from
 * EvvorioNetClientException and differs only in the message, error code and boolean flag it passes
 * to the base constructor. Messages come from the strings class or, for the HRESULT-based types
 * and the certificate and SSL errors, from HRESULT.GetProxyErrorString for a code. Some types also
 * set the exception's HResult or keep extra data such as a request type or a certificate error.
 * TransportClosedException is the only type here that passes false as the base flag.
 */
using System;
using Proxy.Mono.Utility.EvvorioCom;

namespace Proxy.Mono.Transport.EvvorioNetClient
{
    public class EvvorioNetClientExceptionHRESULT : EvvorioNetClientException
    {
        /// <summary>
        /// Holds the int code reinterpreted as unsigned, so negative codes keep their bit pattern;
        /// for example, -1 is stored as 0xFFFFFFFF.
        /// </summary>
        public uint ErrorCode;

        /// <summary>
        /// The message is the optional prefix followed by the text HRESULT.GetProxyErrorString
        /// returns for the code, and the code itself also goes to the base.
        /// </summary>
        public EvvorioNetClientExceptionHRESULT(int ErrorCode, string MessagePrefix = "") : base(MessagePrefix + HRESULT.GetProxyErrorString(ErrorCode), ErrorCode, true)
        {
            this.ErrorCode = (uint)ErrorCode;
        }
    }

    public class FyiErrorException : EvvorioNetClientExceptionHRESULT
    {
        public FyiErrorException(int ErrorCode) : base(ErrorCode, strings.Error_FyiError)
        {
        }
    }

    public class FyiNonFatalErrorException : EvvorioNetClientExceptionHRESULT
    {
        public uint RequestType;

        /// <summary>
        /// The unsigned code is cast back to int for the base and no prefix is added, so only the
        /// looked-up message text is used.
        /// </summary>
        public FyiNonFatalErrorException(uint RequestType, uint ErrorCode) : base((int)ErrorCode, "")
        {
            this.RequestType = RequestType;
        }
    }

    public class UnknownProtocolException : EvvorioNetClientException
    {
        /// <summary>
        /// unchecked lets a hexadecimal constant above Int32.MaxValue become the negative int with
        /// the same bits.
        /// </summary>
        public UnknownProtocolException() : base(strings.Error_UnknownProtocol, unchecked((int)0xC004C000), true)
        {
        }
    }

    public class BadProtocolTargetException : EvvorioNetClientException
    {
        /// <summary>
        /// Reuses the unknown-protocol message but passes no error code.
        /// </summary>
        public BadProtocolTargetException() : base(strings.Error_UnknownProtocol, true)
        {
        }
    }

    public class AsfProtocolError : EvvorioNetClientException
    {
        public AsfProtocolError() : base(strings.Error_AsfProtocolError, true)
        {
        }

        /// <summary>
        /// String.Format places the extra text into the formatted message.
        /// </summary>
        public AsfProtocolError(String ExtraMessage) : base(String.Format(strings.Error_AsfProtocolError_Formatted, ExtraMessage), true)
        {
        }
    }

    public class UnsupportedScreenDataProtocolError : EvvorioNetClientException
    {
        public UnsupportedScreenDataProtocolError() : base(strings.Error_UnsupportedScreenDataProtocolError, true)
        {
        }

        public UnsupportedScreenDataProtocolError(String ExtraMessage) : base(String.Format(strings.Error_UnsupportedScreenDataProtocolError, ExtraMessage), true)
        {
        }
    }


    public class UnsupportedScreenModeError : EvvorioNetClientException
    {
        public UnsupportedScreenModeError() : base(strings.Error_UnsupportedScreenModeError, true)
        {
        }

        public UnsupportedScreenModeError(String ExtraMessage) : base(String.Format(strings.Error_UnsupportedScreenModeError, ExtraMessage), true)
        {
        }
    }


    public class UnsupportedRecordingFormatError : EvvorioNetClientException
    {
        public UnsupportedRecordingFormatError() : base(strings.Error_UnsupportedRecordingFormatError, true)
        {
        }

        public UnsupportedRecordingFormatError(String ExtraMessage) : base(String.Format(strings.Error_UnsupportedRecordingFormatError, ExtraMessage), true)
        {
        }
    }

    public class CredentialsDeniedException : EvvorioNetClientException
    {
        public CredentialsDeniedException() : base(strings.Error_CredentialsDenied, true)
        {
        }

        /// <summary>
        /// Sets HResult from the caller's code, while the message stays the same as in the
        /// parameterless form.
        /// </summary>
        public CredentialsDeniedException(int hresult) : base(strings.Error_CredentialsDenied, true)
        {
            HResult = hresult;
        }
    }

    public class AccessDeniedException : EvvorioNetClientException
    {
        public AccessDeniedException() : base(strings.Error_AccessDenied, true)
        {
        }

        public AccessDeniedException(int hresult) : base(strings.Error_AccessDenied, true)
        {
            HResult = hresult;
        }
    }

    public class UntrustedCertificateException : EvvorioNetClientException
    {
        public UntrustedCertificateException() : base(HRESULT.GetProxyErrorString(unchecked((int)0xC004C030)), true)
        {
        }

        /// <summary>
        /// Both the message and HResult come from certError.Error, and the whole certificate error
        /// is kept for callers that catch this type.
        /// </summary>
        public UntrustedCertificateException(ProxyCertError certError) : base(HRESULT.GetProxyErrorString(certError.Error), true)
        {
            this.CertError = certError;
            HResult = certError.Error;
        }

        public ProxyCertError CertError { get; private set; }
    }

    public class FailedSSLAuthentication : EvvorioNetClientException
    {
        public FailedSSLAuthentication() : base(HRESULT.GetProxyErrorString(unchecked((int)0xC004C030)), true)
        {
            HResult = unchecked((int)0xC004C030);
        }
    }
    
    public class TransportClosedException : EvvorioNetClientException
    {
        public TransportClosedException() : base(strings.Error_TransportIsClosed, false)
        {
        }
    }
    
    public class ProxyServerException : EvvorioNetClientException
    {
        /// <summary>
        /// The original exception goes to the base along with a fixed message.
        /// </summary>
        public ProxyServerException(Exception ProxyServerError) : base(strings.Error_ProxyServer, ProxyServerError, true)
        {
        }
        public ProxyServerException(string ErrorMessage) : base(ErrorMessage, true)
        {
        }
    }
}
