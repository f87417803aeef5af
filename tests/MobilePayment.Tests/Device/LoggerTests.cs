using System;
using System.IO;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.Diagnostics;
using TinyIoC;
using Xunit;

namespace MobilePayment.Tests.DeviceServices
{
    // JOBS.md 20: the logger hands traces to the registered AndroidLogger, which writes them to the console. It shares the container with the core tests.
    [Collection("Core")]
    public class LoggerTests
    {
        [Fact]
        public void TracesReachTheConsoleThroughAndroidLogger()
        {
            // The container is shared with the core tests, so the logger registered before is put
            // back after.
            TinyIoCContainer.Current.TryResolve<IPlatformLogger>(out IPlatformLogger oPrevious);
            TextWriter oConsole = Console.Out;
            var oOutput = new StringWriter();
            try
            {
                TinyIoCContainer.Current.Register<IPlatformLogger>(new AndroidLogger());
                Console.SetOut(oOutput);
                // The console is swapped only around the trace; the finally restores it even if
                // Trace throws.
                Logger.Trace("[LoggerTests] pump 2 activated");
            }
            finally
            {
                Console.SetOut(oConsole);
                // With no earlier logger, the AndroidLogger stays registered.
                if (oPrevious != null) TinyIoCContainer.Current.Register<IPlatformLogger>(oPrevious);
            }

            // Each trace ends with a newline; Contains allows other output in the same writer.
            Assert.Contains("[LoggerTests] pump 2 activated" + Environment.NewLine, oOutput.ToString());
        }
    }
}
