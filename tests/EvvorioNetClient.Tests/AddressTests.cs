/*
 * Table-driven checks of the address helpers. They cover splitting a station specifier into an
 * address and a station name, recognising IPv4 and IPv6 text, and finding the leading address in a
 * longer string. Each row gives an input together with every expected output.
 */
using Proxy.Mono.Transport.EvvorioNetClient;
using Xunit;

namespace EvvorioNetClient.Tests
{
    public class AddressTests
    {
        /// <summary>
        /// The rows expect a leading "@" to be dropped and text after ":" to become the station
        /// name. A bare IPv6 address with a scope id gets brackets, "host:port" is a DNS name kept
        /// whole, "@@" gives loopback, and empty input stays empty.
        /// </summary>
        [Theory]
        [InlineData("@10.0.0.1:stn", "10.0.0.1", "stn", false)]
        [InlineData("[::1]:stn", "[::1]", "stn", false)]
        [InlineData("fe80::1%12", "[fe80::1%12]", "", false)]
        [InlineData("www.example.com:2303", "www.example.com:2303", "", true)]
        [InlineData("@@", "127.0.0.1", "", false)]
        [InlineData("", "", "", false)]
        public void GetAddressFromSpecifier_SplitsAddressAndStation(string specifier, string address, string station, bool isDNSName)
        {
            bool dns;
            string stationName;

            Assert.Equal(address, IPv6Utils.GetAddressFromSpecifier(specifier, out dns, out stationName));
            Assert.Equal(station, stationName);
            Assert.Equal(isDNSName, dns);
        }

        /// <summary>
        /// Only exactly four dot-separated parts, each at most 255, pass; trailing ":stn" also
        /// fails.
        /// </summary>
        [Theory]
        [InlineData("192.168.1.20", true)]
        [InlineData("1.2.3", false)]
        [InlineData("1.2.3.4:stn", false)]
        [InlineData("1.2.3.1234", false)]
        public void StringIsIPv4Address_AcceptsOnlyADottedQuad(string text, bool expected)
        {
            Assert.Equal(expected, IPv6Utils.StringIsIPv4Address(text));
        }

        /// <summary>
        /// A scope id passes only when allowScopeId is true, a prefix length may go up to 128, and
        /// IPv4 text is rejected.
        /// </summary>
        [Theory]
        [InlineData("fe80::1%12", true, true)]
        [InlineData("fe80::1%12", false, false)]
        [InlineData("a::1/128", true, true)]
        [InlineData("a::1/129", true, false)]
        [InlineData("1.2.3.4", true, false)]
        public void StringIsIPv6Address_ChecksScopeAndPrefix(string text, bool allowScopeId, bool expected)
        {
            Assert.Equal(expected, IPv6Utils.StringIsIPv6Address(text, allowScopeId));
        }

        /// <summary>
        /// Results are (valid, span) tuples with an empty span when invalid; with inclusive set,
        /// trailing text after the address makes it invalid.
        /// </summary>
        [Theory]
        [InlineData("1.2.3.4:stn", false, true, "1.2.3.4")]
        [InlineData("1.2.3.256", false, false, "")]
        [InlineData("1.2.3.4:stn", true, false, "")]
        [InlineData("1..2.3", false, false, "")]
        [InlineData("1.2.3.4.", false, false, "")]
        public void FindIPv4InString_FindsTheLeadingAddress(string text, bool inclusive, bool valid, string span)
        {
            Assert.Equal((valid, span), CValidateIPAddress.FindIPv4InString(text, inclusive));
        }

        /// <summary>
        /// An out-of-range prefix such as /200 is left out of the span rather than failing, while
        /// /64 is kept; a doubled "::" and too few groups fail.
        /// </summary>
        [Theory]
        [InlineData("a::1/200", false, true, "a::1")]
        [InlineData("a::1/64:stn", false, true, "a::1/64")]
        [InlineData("1::2::3", false, false, "")]
        [InlineData("a::1:stn", true, false, "")]
        [InlineData("a:b", false, false, "")]
        public void FindIPv6InString_FindsTheLeadingAddress(string text, bool inclusive, bool valid, string span)
        {
            Assert.Equal((valid, span), CValidateIPAddress.FindIPv6InString(text, inclusive));
        }
    }
}
