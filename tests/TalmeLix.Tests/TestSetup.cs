// Test-wide setup: the app's stand-ins keep their files in a folder of this test run, and tests run
// one at a time because the app and the SDK keep their state in statics.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TalmeLix.Tests
{
    static class TestSetup
    {
        /// <summary>The last exception that escaped to the app's main thread (on a device, the end of the app).</summary>
        internal static Exception Fatal;

        [ModuleInitializer]
        internal static void Init()
        {
            Environment.SetEnvironmentVariable("TALMELIX_DATA", Path.Combine(Path.GetTempPath(), "talmelix-tests-" + Environment.ProcessId));
            Android.OS.Looper.UncaughtExceptionHandler = e => Fatal = e;
        }
    }
}
