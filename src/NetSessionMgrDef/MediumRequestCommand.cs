namespace Proxy.Mono.Transport.EvvorioNetClient.NetSessionMgrDef
{
    /// <summary>
    /// The request code carried in the first data byte of a medium request command.
    /// </summary>
    public enum MediumRequestCommand
    {
    }
}
