/*
 * Writes every trace message to the console; the one-argument Trace forwards with TraceLevel.Info.
 */
using System;
using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Droid.Diagnostics
{
    class AndroidLogger : IPlatformLogger
    {
        public AndroidLogger()
        {
        }

		public void Trace(string sMessage)
		{
			Trace(sMessage, TraceLevel.Info);
		}

        public void Trace(string sMessage, TraceLevel eTraceLevel)
        {
			Console.WriteLine(sMessage);
        }
    }
}
