/*
 * Turns progress states into display text taken from the strings resource class. The text comes
 * from a static dictionary that is filled once, when the class is first used. Every later lookup
 * reads that same shared map.
 */
using System.Collections.Generic;

namespace Proxy.Mono.Transport.EvvorioNetClient.NetSessionMgrDef
{
    public class ProgressStateStrings
    {
        /// <summary>
        /// Lookups go by enum value. A state with no entry here displays as an empty string.
        /// ITEM_BASE shares the item-searching message, and the item-searching WOL and retry states
        /// each have their own text.
        /// </summary>
        private static Dictionary<ProgressState, string> ProgressStateMap = new Dictionary<ProgressState, string>()
            {
                { ProgressState.NSMPROGRESSSTATE_SEARCHING , strings.Message_ProgressState_Searching },
                { ProgressState.NSMPROGRESSSTATE_CONNECTING , strings.Message_ProgressState_Connecting },
                { ProgressState.NSMPROGRESSSTATE_CONNECTING_VIA_PROXY , strings.Message_ProgressState_ConnectingViaProxy },
                { ProgressState.NSMPROGRESSSTATE_AUTHENTICATING , strings.Message_ProgressState_Authenticating },
                { ProgressState.NSMPROGRESSSTATE_INITIALIZING , strings.Message_ProgressState_Initializing },
                { ProgressState.NSMPROGRESSSTATE_COMPLETE , strings.Message_ProgressState_Complete },
                { ProgressState.NSMPROGRESSSTATE_ITEM_BASE , strings.Message_ProgressState_ItemSearching },
                { ProgressState.NSMPROGRESSSTATE_ITEM_SEARCHING_WOL , strings.Message_ProgressState_ItemSearchingWOL },
                { ProgressState.NSMPROGRESSSTATE_ITEM_SEARCHING_RETRY , strings.Message_ProgressState_ItemSearchingRetry },
                { ProgressState.NSMPROGRESSSTATE_ITEM_CONNECTING , strings.Message_ProgressState_ItemConnecting },
                { ProgressState.NSMPROGRESSSTATE_ITEM_AUTHENTICATING , strings.Message_ProgressState_ItemAuthenticating },
                { ProgressState.NSMPROGRESSSTATE_ITEM_INITIALIZING , strings.Message_ProgressState_ItemInitializing },
                { ProgressState.NSMPROGRESSSTATE_ITEM_COMPLETE , strings.Message_ProgressState_ItemComplete },
                { ProgressState.NSMPROGRESSSTATE_ITEM_PASSTHROUGHAUTH , strings.Message_ProgressState_ItemPassThroughAuth },
                { ProgressState.NSMPROGRESSSTATE_FINALIZE_RECDATA , strings.Message_ProgressState_FinalizeRecData },
                { ProgressState.NSMPROGRESSSTATE_FINALIZE_COMPLETE , strings.Message_ProgressState_FinalizeComplete },
            };

        public static string ToString(ProgressState State)
        {
            // Checking the key before the indexer stops unmapped states from throwing
            // KeyNotFoundException.
            if(ProgressStateMap.ContainsKey(State))
            {
                return ProgressStateMap[State];
            }

            // An empty string rather than null, so callers can show the result without a null
            // check.
            return "";
        }
    }
}
