// Stand-in for Plugin.DeviceInfo: this host as an Android device, with an id made once and kept in the data folder (TALMELIX_DATA, else <temp>/talmelix).
using System;
using System.IO;

namespace Plugin.DeviceInfo.Abstractions
{
    /// <summary>
    /// The plugin's Platform enum has more members, such as the Windows platforms; here only these
    /// two exist.
    /// </summary>
    public enum Platform { Android, iOS }

    public interface IDeviceInfo
    {
        string Id { get; }
        string Model { get; }
        string Version { get; }
        Platform Platform { get; }
    }
}

namespace Plugin.DeviceInfo
{
    using Plugin.DeviceInfo.Abstractions;

    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new HostDeviceInfo();

        private class HostDeviceInfo : IDeviceInfo
        {
            private readonly Lazy<string> _Id = new Lazy<string>(() =>
            {
                var folder = Directory.CreateDirectory(Environment.GetEnvironmentVariable("TALMELIX_DATA") ?? Path.Combine(Path.GetTempPath(), "talmelix")).FullName;
                var file = Path.Combine(folder, "device-id");
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N").Substring(0, 16));
                return File.ReadAllText(file).Trim();
            });

            public string Id => _Id.Value;
            public string Model => Environment.MachineName;
            public string Version => Environment.OSVersion.Version.ToString();
            public Platform Platform => Platform.Android;
        }
    }
}
