/*
 * Checks NetworkName template expansion. %name% macros are replaced by values set under names in
 * any case, and an empty template gives "@" plus the Addr value. The copy constructor gives an
 * independent copy that still matches names without regard to case.
 */
using Proxy.Mono.Transport.EvvorioNetClient;
using Xunit;

namespace EvvorioNetClient.Tests
{
    public class NetworkNameTests
    {
        [Fact]
        public void MacrosAreReplacedInAnyCase()
        {
            var name = new NetworkName();
            // "%addr%" must match the value set as "ADDR", and "%Port%" the value set as "port".
            name.SetTemplate("host-%addr%-%Port%");
            name.SetMacroSubstitution("ADDR", "1.2.3.4");
            name.SetMacroSubstitution("port", "99");

            Assert.Equal("host-1.2.3.4-99", name.ToString());
        }

        [Fact]
        public void EmptyTemplateFallsBackToTheAddressMacro()
        {
            var name = new NetworkName();
            name.SetMacroSubstitution("Addr", "10.0.0.7");

            Assert.Equal("@10.0.0.7", name.ToString());
        }

        [Fact]
        public void CopyKeepsIgnoringCase()
        {
            var original = new NetworkName();
            original.SetTemplate("host-%addr%-%Port%");
            original.SetMacroSubstitution("ADDR", "1.2.3.4");
            original.SetMacroSubstitution("port", "99");

            var copy = new NetworkName(original);
            // Changing the copy must leave the original's value unchanged.
            copy.SetMacroSubstitution("addr", "5.6.7.8");

            Assert.Equal("host-5.6.7.8-99", copy.ToString());
            Assert.Equal("host-1.2.3.4-99", original.ToString());
        }
    }
}
