using System.Linq;

namespace Proxy.Mono.Transport.EvvorioNetClient
{
	public class IPv6Utils
	{
		/// <summary>
		/// This function only determines whether or not the passed string MIGHT be an IPv4 address.
		/// 
		/// A false result guarantees that this string is NOT an IPv4 address.
		/// A true result makes me think good thoughts about this string, 
		/// but it doesn't guarantee that it really is an IPv4 address...
		/// </summary>
		/// <param name="strIPv4Address"></param>
		/// <returns></returns>
		public static bool StringIsIPv4Address(string strIPv4Address)
		{
			// First clause is to optimize performance: stop if we don't see 3 dots
			if (strIPv4Address.Count(ch => ch == '.') != 3) return false;
			// Any character other than a digit or a dot rejects the string, so a port or station
			// suffix must be split off before this check; FirstOrDefault returns '\0' when every
			// character passes.
			if (strIPv4Address.FirstOrDefault(ch => (ch != '.') && !char.IsDigit(ch)) != 0) return false;

			// Check that all chunks between the dots are three characters or less.
			int count = 0;
			for (int i = 0; i < strIPv4Address.Length; i++)
			{
				if (char.IsDigit(strIPv4Address[i]))
				{
					count++;
				}
				else if (strIPv4Address[i] == '.')
				{
					count = 0;
				}
				// A run of digits longer than three fails as soon as the fourth digit is counted,
				// without scanning the rest of the string.
				if (count > 3) return false;
			}
			// A true result only means the string has the shape of a dotted quad; empty parts such
			// as "1..2.3" still pass.
			return true;
		}

		/// <summary>
		/// This function only determines whether or not the passed string MIGHT be an
		/// IPv6 address.The full validataion of the IPv6 address occurs when the network
		/// stream is resolved.
		/// A false result guarantees that this string is NOT an IPv6 address.
		/// A true result makes me think good thoughts about this string,
		/// but it doesn't guarantee that it really is an IPv6 address...
		/// IPv6 Format;
		///	https://tools.ietf.org/html/rfc5952
		/// A Recommendation for IPv6 Address Text Representation
		/// The recommendation doesn't address address zones (RFC 4007), which require
		/// the % delimiter character.
		/// IPv6 Address Scopes:
		/// https://msdn.microsoft.com/en-us/library/system.net.dns.begingetaddrinfo(v=vs.110).aspx#Anchor_1
		/// Don't be fooled... this is a complicated topic.
		/// </summary>
		/// <param name="strIPv6Address"></param>
		/// <returns></returns>
		public static bool StringIsIPv6Address(string strIPv6Address, bool bAllowScopeID = true) 
		{
			// Both indexes stay -1 until a helper finds a match, and -1 always means no valid IPv6
			// part was found.
			int posIpv6End = -1;
			int posPostfixEnd = -1;

			// Rule 4 says not to use zone ids.  It is up to the implementer
			// to decide which usage they want to adopt.
			if (!bAllowScopeID)
				if (strIPv6Address.Contains("%")) return false;

			// Find the end of the longest possible IPv6 string
			posIpv6End = CValidateIPAddress.FindValidIPv6End(strIPv6Address);

			// Validate that the remainder may have a prefix length or zone suffix
			if (posIpv6End != -1 && posIpv6End >= 1 && posIpv6End + 1 < strIPv6Address.Length - 1)
				posPostfixEnd = CValidateIPAddress.FindValidIPv6Postfix(strIPv6Address, posIpv6End + 1);
				
			// If we found a suffix at the tail,
			//  the entire IP address is represented in the string
			if (posPostfixEnd != -1) return posPostfixEnd == strIPv6Address.Length - 1;

			// We didn't find a suffix at the tail.
			// We succeed if the entire remainder is an IPv6 address
			return posIpv6End != -1 && posIpv6End == strIPv6Address.Length - 1;
		}

		/// <summary>
		/// Extracts an IP address from a given specifier.
		/// </summary>
		/// <param name="strSpecifier">a specifier from which the address is extracted (i.e. "www.foo.com:2303|1234")</param>
		/// <param name="isDNSName">(output) True if the resulting address is a DNS name, false if an IP address</param>
		/// <param name="stationName">(output) The station extracted from the specifier, if any.</param>
		/// <param name="delimiter">The delimiter that indicates where the IP address stops and the specifier begins</param>
		/// <returns>an IP address or DNS name if successful (i.e. "www.foo.com:2300"), otherwise an empty string. </returns>
		public static string GetAddressFromSpecifier(string strSpecifier, out bool isDNSName, out string stationName, string delimiter = ":")
		{
			int iPortDelimiterIndex ;
			string strIPv4;
			int iEndBracket;
			string strIPv6;
			int iStationDelimiterAfterBracketIndex;
			int iStationDelimiterIndex; 
			(bool valid, string span) findResult ;

			// Both outputs are set first so every return path, including the empty-input one,
			// leaves them defined.
			stationName = "";
			isDNSName = false;

			if (string.IsNullOrEmpty(strSpecifier)) 
				return "";

			// A single leading '@' is removed before parsing, so "@host" and "host" give the same
			// result.
			if (strSpecifier[0] == '@')
				strSpecifier = strSpecifier.Substring(1);

			// This case is reached only for "@@", because the first '@' has already been stripped;
			// it maps to the IPv4 loopback address.
			if (strSpecifier.Length == 1 && strSpecifier[0] == '@')
				return "127.0.0.1";
            
			// Without a delimiter, the whole specifier is treated as the address and the station
			// stays empty.
			iPortDelimiterIndex = strSpecifier.IndexOf(delimiter);
			if (iPortDelimiterIndex == -1)
				iPortDelimiterIndex = strSpecifier.Length;
            
			// IPv4 case: look for simple IPv4 address
			strIPv4 = strSpecifier.Substring(0, iPortDelimiterIndex);
			// The IPv4 check comes first because an IPv6 literal holds ':' and would be split
			// wrongly at its first colon, which never yields a dotted quad.
			if (StringIsIPv4Address(strIPv4))
			{
				if (iPortDelimiterIndex < strSpecifier.Length)
					stationName = strSpecifier.Substring(iPortDelimiterIndex + 1);
				return strIPv4;
			}
            
			// IPv6 case: look for IP (v6) address enclosed in brackets
			if (strSpecifier.IndexOf("[") == 0)
			{
				iEndBracket = strSpecifier.IndexOf("]");
				// When there is no closing bracket, IndexOf returns -1, this test fails, and
				// parsing moves on to the bracketless IPv6 case.
				if (strSpecifier.IndexOf("[") <= iEndBracket)
				{
					strIPv6 = strSpecifier.Substring((strSpecifier.IndexOf("[") + 1), iEndBracket - strSpecifier.IndexOf("[") - 1);
					if (StringIsIPv6Address(strIPv6))
					{
						int iStationDelimiterStartIndex = iEndBracket + 1;
						// The station delimiter is searched only after the closing bracket, so
						// colons inside the IPv6 literal are never taken as the delimiter.
						iStationDelimiterAfterBracketIndex = strSpecifier.IndexOf(delimiter, iStationDelimiterStartIndex);
						if (iStationDelimiterAfterBracketIndex == -1)
							iStationDelimiterAfterBracketIndex = strSpecifier.Length;
						if (iStationDelimiterAfterBracketIndex < strSpecifier.Length)
							stationName = strSpecifier.Substring(iStationDelimiterAfterBracketIndex + 1);
						// The brackets are put back so that a later ":port" cannot be confused
						// with the address.
						return "[" + strIPv6 + "]";
					}
				}
			}

			// IPv6 case: must be without brackets
			findResult = CValidateIPAddress.FindIPv6InString(strSpecifier, false);
			if (findResult.valid)
			{
				// The search starts at the length of the matched span, which assumes the match
				// begins at the start of the specifier.
				iStationDelimiterIndex = strSpecifier.IndexOf(delimiter, findResult.span.Length);
				if (iStationDelimiterIndex == -1)
					iStationDelimiterIndex = strSpecifier.Length;
				if (iStationDelimiterIndex < strSpecifier.Length)
					stationName = strSpecifier.Substring(iStationDelimiterIndex + 1);			
				// Bracketless IPv6 addresses are returned with brackets so callers get one form
				// for every IPv6 result.
				return "[" + findResult.span + "]";
			}

			// Anything that is neither IPv4 nor IPv6 is returned whole, with any ":port" or
			// station suffix kept and the station output left empty.
			isDNSName = true;
			return strSpecifier;
		}
	}
}
