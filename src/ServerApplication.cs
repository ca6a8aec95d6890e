/*
 * Holds an application name and a NewApplication event. NotifyNewApplication raises the event with
 * the given id and application, skipping it when the application is null or no handler is
 * attached.
 */
using System;

namespace Proxy.Mono.Transport.EvvorioNetClient
{
    public sealed class ServerApplication
    {

        public delegate void NewApplicationHandler(String id, ClientApplication application);
        public event NewApplicationHandler NewApplication;

        public string Application { get; private set; }
        public ServerApplication(String Application)
        {
            this.Application = Application;
        }

        public void NotifyNewApplication(String id, ClientApplication application)
        {
            if (application == null)
                return;

            if (NewApplication != null)
                NewApplication(id, application);
        }
    }
}
