namespace Proxy.Mono.Transport.EvvorioNetClient
{
	/// <summary>
	/// Parameters specific to TLS upgrade and connection establishment.
	/// Includes hostname for SNI and certificate validation.
	/// </summary>
	public class TLSUpgradeParams
	{
		/// <summary>
		/// Initializes a new instance of the TLSUpgradeParams class.
		/// </summary>
		/// <param name="targetHost">The target hostname for SNI and certificate validation.</param>
		public TLSUpgradeParams(string targetHost)
		{
			// The host name is used for SNI and certificate name matching, so it should be the
			// name the caller dialled and not a resolved IP.
			TargetHost = targetHost;
		}

		/// <summary>
		/// Gets the target hostname for SNI and certificate validation.
		/// </summary>
		public string TargetHost { get; private set; }
	}
}
