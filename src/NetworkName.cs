/*
 * Builds a network name by replacing %MACRO% placeholders in a template with values set through
 * SetMacroSubstitution, matching macro keys without regard to case.
 */
using Proxy.Mono.Utility;
using System.Collections.Generic;

namespace Proxy.Mono.Transport.EvvorioNetClient
{
    public class NetworkName
    {
        private Dictionary<string, string> networkNameMacroSubstitutions_ = new Dictionary<string, string>(new NoCaseComparer());
        private string networknameTemplate = "";

        public NetworkName()
        {
        }

        public NetworkName(NetworkName nn)
        {
            this.networknameTemplate = nn.networknameTemplate;
            // Copies the template and substitutions, so later changes to either object leave the
            // other unchanged.
            this.networkNameMacroSubstitutions_ = new Dictionary<string, string>(nn.networkNameMacroSubstitutions_, new NoCaseComparer());
        }

        public void SetTemplate(string template)
        {
            networknameTemplate = template;
        }

        public override string ToString()
        {
            return ApplyNetworkNameMacroSubstitutions(networknameTemplate);
        }

        public void SetMacroSubstitution(string macro, string substitution)
        {
            // Stores the key with its percent signs, so SetMacroSubstitution("ADDR", x) replaces
            // %ADDR% in the template.
            networkNameMacroSubstitutions_["%" + macro + "%"] = substitution;
        }

        private string ApplyNetworkNameMacroSubstitutions(string template)
        {
            string result = template;

            // Perform any substitutions, if they are supplied.
            if (result != null && result.Length > 0)
            {
                foreach (KeyValuePair<string, string> MacroPair in networkNameMacroSubstitutions_)
                    result = result.ReplaceNoCase(MacroPair.Key, MacroPair.Value);
            }

            // If the network name is empty now fall back to the address macro.
            if ((result == null) || (result.Length == 0))
            {
                // For example, template %NAME% with NAME set to empty yields "@" plus the ADDR
                // value. If ADDR is unset, "@%ADDR%" stays as is, and the non-empty result ends
                // the recursion.
                result = ApplyNetworkNameMacroSubstitutions("@%ADDR%");
            }

            return result;
        }
    }
}
