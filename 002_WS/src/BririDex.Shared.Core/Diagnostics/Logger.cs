using TinyIoC;

namespace BririDex.Shared.Core.Diagnostics
{
    /// <summary>
    /// Hands traces to the registered platform logger; before one is registered they are dropped
    /// </summary>
    public static class Logger
    {
        public static void Trace(string sMessage)
        {
            IPlatformLogger oPlatformLogger;
            if (TinyIoCContainer.Current.TryResolve<IPlatformLogger>(out oPlatformLogger))
            {
                oPlatformLogger.Trace(sMessage);
            }
        }
    }
}
