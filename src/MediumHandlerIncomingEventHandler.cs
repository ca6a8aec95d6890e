/*
 * Callback signature that passes only the incoming medium handler itself, with no event arguments.
 */
using Proxy.Mono.Transport.EvvorioNetClient.Asf;

namespace Proxy.Mono.Transport.EvvorioNetClient
{
    public delegate void MediumHandlerIncomingEventHandler(
        IAsfMediumHandlerIncoming sender);
}
