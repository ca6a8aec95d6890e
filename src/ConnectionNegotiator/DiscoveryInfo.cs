/*
 * Maps discovery-info key names to authMessageRecordField values through one shared static table.
 */
using System.Collections.Generic;

namespace Proxy.Mono.Transport.EvvorioNetClient.ConnectionNegotiator
{
    public class DiscoveryInfo
    {
        /// <summary>
        /// The key comparer is the default ordinal, case-sensitive one, so "pimsignonurl" would not
        /// match. Readonly only fixes the reference, so the dictionary's entries can still be
        /// changed. Indexing a missing key throws KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<string, authMessageRecordField> Fields = new Dictionary<string, authMessageRecordField>()
        {
            { "PIMSignonURL"         , authMessageRecordField.CN_FIELD_SIGNON_START_URL },
            { "PIMSignonCookie"      , authMessageRecordField.CN_FIELD_SIGNON_COOKIENAME },
            { "PIMSignonCompleteURL" , authMessageRecordField.CN_FIELD_SIGNON_COMPLETE_URL },
            { "PIMSignonWindowSize"  , authMessageRecordField.CN_FIELD_SIGNON_WINDOWSIZE },
            { "PIMSignonAsURL"       , authMessageRecordField.CN_FIELD_SIGNONAS_START_URL },
            { "PIMSignoutURL"        , authMessageRecordField.CN_FIELD_SIGNOFF_START_URL },
            { "PIMSignoutCompleteURL", authMessageRecordField.CN_FIELD_SIGNOFF_COMPLETE_URL },
        };
    }
}
