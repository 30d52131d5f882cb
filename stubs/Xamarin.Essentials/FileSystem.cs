// Stand-in for Xamarin.Essentials: the app's folders, all under one data folder (TALMELIX_DATA, else <temp>/talmelix).
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string AppDataDirectory => Directory.CreateDirectory(Environment.GetEnvironmentVariable("TALMELIX_DATA") ?? Path.Combine(Path.GetTempPath(), "talmelix")).FullName;

        public static string CacheDirectory => Directory.CreateDirectory(Path.Combine(AppDataDirectory, "cache")).FullName;
    }
}
