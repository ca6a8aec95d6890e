using System;

using Proxy.Mono.Utility.EvvorioLog;

namespace Proxy.Mono.Transport.EvvorioNetClient
{
	/// <summary>
	/// Base class for all Exceptions generated in this assembly.
	/// Logs the exception message at the time of throwing.
	/// </summary>
    public class EvvorioNetClientException : Exception
    {
        public EvvorioNetClientException(string Message, bool logException = true) : base(Message)
        {
			if (logException)
			{
				// Each exception is logged when it is built, so throwing one logs it even if a
				// caller catches it later; pass false to avoid logging twice.
				Debug.Log.WriteException(this);
			}
        }

		public EvvorioNetClientException(string Message, int ErrorCode, bool logException = true) : base(Message)
		{
			// The error code is stored as the HResult so callers can read it without a separate
			// field.
			base.HResult = ErrorCode;
			if (logException)
			{
				Debug.Log.WriteException(this);
			}
		}

		public EvvorioNetClientException(string Message, Exception InnerException, bool logException = true) : base(Message, InnerException)
		{
			if (logException)
			{
				Debug.Log.WriteException(this);
			}
		}
	}

	public class GenericException : EvvorioNetClientException
	{
		public GenericException(string Message)
			: base(Message)
		{
		}
	}
}
