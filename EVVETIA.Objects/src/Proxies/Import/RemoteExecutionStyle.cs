/*
 * Lists three remote execution modes, with Off as the zero default.
 */
namespace EVVETIA.Objects.Proxies.Import
{
    public enum RemoteExecutionStyle
    {
        Off = 0,
        RemoteOnly = 1,
        ProcessIncoming = 2     
    }
}
