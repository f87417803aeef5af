/*
 * Provides the "Core" collection fixture. It registers a MemorySettings object and a
 * DatabaseManager, on a fresh temporary folder, in TinyIoC's current container, and on disposal
 * closes the database and deletes the folder. MemorySettings keeps settings in a dictionary and
 * counts Refresh and Dump calls. CapturingLogger queues each trace message.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using BririDex.Shared.Core.Database;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Settings;
using TinyIoC;
using Xunit;

namespace MobilePayment.Tests.Core
{
    // The core tests share the container, so they run one at a time over one settings store and one database file
    [CollectionDefinition("Core")]
    public class CoreCollection : ICollectionFixture<CoreFixture> { }

    public class CoreFixture : IDisposable
    {
        /// <summary>
        /// Static so that tests can inspect stored values directly. The same object serves every
        /// test in the collection, so values persist from one test to the next.
        /// </summary>
        public static readonly MemorySettings Settings = new MemorySettings();
        /// <summary>
        /// The Guid gives each fixture its own folder, so no database file is left over from an
        /// earlier run.
        /// </summary>
        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "core-tests-" + Guid.NewGuid().ToString("N"));
        public DatabaseManager Database { get; }

        public CoreFixture()
        {
            Directory.CreateDirectory(Folder);
            // Both registrations go into the process-wide container, which is why the tests using
            // it share one collection.
            TinyIoCContainer.Current.Register<IPlatformSettings>(Settings);
            Database = new DatabaseManager(Path.Combine(Folder, "core.db3"));
            TinyIoCContainer.Current.Register<DatabaseManager>(Database);
        }

        public void Dispose()
        {
            Database.Close();
            // An IOException from the delete is swallowed, so cleanup cannot fail the test run.
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }

    public class MemorySettings : IPlatformSettings
    {
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public int Refreshed, Dumped;
        public void Refresh() { Refreshed++; }
        /// <summary>
        /// A missing key, or a value that is not a string (including a stored null), gives ""
        /// rather than null.
        /// </summary>
        public string GetString(string sKey) { return Values.TryGetValue(sKey, out var o) ? o as string ?? "" : ""; }
        /// <summary>
        /// A missing key or a value of another type gives 0, and GetBool below gives false in the
        /// same way.
        /// </summary>
        public int GetInt(string sKey) { return Values.TryGetValue(sKey, out var o) && o is int i ? i : 0; }
        public bool GetBool(string sKey) { return Values.TryGetValue(sKey, out var o) && o is bool b && b; }
        /// <summary>
        /// Each Set overwrites any value already stored under the key.
        /// </summary>
        public void Set(string sKey, string sValue) { Values[sKey] = sValue; }
        public void Set(string sKey, int iValue) { Values[sKey] = iValue; }
        public void Set(string sKey, bool bValue) { Values[sKey] = bValue; }
        public void Dump() { Dumped++; }
    }

    public class CapturingLogger : IPlatformLogger
    {
        public readonly ConcurrentQueue<string> Lines = new ConcurrentQueue<string>();
        public void Trace(string sMessage) { Trace(sMessage, TraceLevel.Info); }
        /// <summary>
        /// The trace level is ignored. The concurrent queue lets several threads enqueue without
        /// locking.
        /// </summary>
        public void Trace(string sMessage, TraceLevel eTraceLevel) { Lines.Enqueue(sMessage); }
    }
}
