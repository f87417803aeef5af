/*
 * Trace sink a platform registers in TinyIoC for Logger; TraceLevel offers only Info.
 */
namespace BririDex.Shared.Core.Diagnostics
{
    public enum TraceLevel
    {
        Info
    }

    public interface IPlatformLogger
    {
        void Trace(string sMessage);

        void Trace(string sMessage, TraceLevel eTraceLevel);
    }
}
