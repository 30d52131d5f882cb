// Stand-in for Android.Runtime of Mono.Android, plus the host's record of what the app asked of the device.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // The designer ids are already final here; nothing to remap.
        public static void UpdateIdValues() { }
    }

    /// <summary>Every host call the app makes (intents, status bar, dialogs, ...), one line each, also printed.</summary>
    public static class HostLog
    {
        static readonly List<string> lines = new List<string>();

        public static IReadOnlyList<string> Lines { get { lock (lines) return lines.ToArray(); } }

        public static void Write(string line)
        {
            lock (lines) lines.Add(line);
            Console.WriteLine("[android] " + line);
        }

        /// <summary>The device's storage root: TALMELIX_DATA, else talmelix under the temp folder.</summary>
        public static string DataFolder(params string[] parts)
        {
            var root = Environment.GetEnvironmentVariable("TALMELIX_DATA");
            if (string.IsNullOrEmpty(root)) root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "talmelix");
            var path = System.IO.Path.Combine(root, System.IO.Path.Combine(parts));
            System.IO.Directory.CreateDirectory(path);
            return path;
        }
    }
}
