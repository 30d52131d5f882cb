// Stand-in for the platform services Xamarin.Forms.Platform.Android gives Xamarin.Forms: headless, on the main looper, the data folder and the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    sealed class AndroidPlatformServices : IPlatformServices
    {
        static readonly Handler handler = new Handler(Looper.MainLooper);

        public bool IsInvokeRequired => Thread.CurrentThread != Looper.MainLooper.Thread;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// Always Light in this stub, where Xamarin.Forms on Android reads the night mode from the
        /// current configuration.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => handler.Post(action);
        public Ticker CreateTicker() => new LooperTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => Hex(SHA1.HashData(Encoding.UTF8.GetBytes(input)));
        public string GetMD5Hash(string input) => Hex(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        public Color GetNamedColor(string name) => Color.Default;
        public IIsolatedStorageFile GetUserStoreForApplication() => new DataFolderStorage();
        /// <summary>
        /// Only records the URI, where Xamarin.Forms on Android starts a view intent for it.
        /// </summary>
        public void OpenUriAction(Uri uri) => HostLog.Write("openUri " + uri);
        public void QuitApplication() => HostLog.Write("quitApplication");

        /// <summary>Android's text sizes in sp.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Medium => 17, NamedSize.Large => 22,
            NamedSize.Body => 16, NamedSize.Caption => 12, NamedSize.Header => 96, NamedSize.Title => 24, NamedSize.Subtitle => 16,
            _ => 14,
        };

        /// <summary>With nothing drawn, a size from the text (half an em a character, one line) or a 40dp square.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var text = view.GetType().GetProperty("Text")?.GetValue(view) as string;
            var fontSize = view.GetType().GetProperty("FontSize")?.GetValue(view) as double? ?? 14;
            // The size is estimated here, where Xamarin.Forms measures the native view through its
            // renderer: a 5-character text at font size 14 gives 35 by 18.2, with the width capped
            // at widthConstraint, and a view without a Text property gets 40 by 40.
            var size = text == null ? new Size(40, 40) : new Size(Math.Min(text.Length * fontSize / 2, widthConstraint), fontSize * 1.3);
            return new SizeRequest(size);
        }

        /// <summary>Files, and http(s) only on this machine.</summary>
        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            if (uri.IsFile) return File.OpenRead(uri.LocalPath);
            // Xamarin.Forms fetches any http(s) URI with HttpClient, but this stub refuses hosts
            // that are not loopback and returns null for them.
            if (!uri.IsLoopback) { HostLog.Write("stream refused " + uri); return null; }
            using (var client = new HttpClient())
                return new MemoryStream(await client.GetByteArrayAsync(uri, cancellationToken));
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            void Tick() { if (callback()) handler.PostDelayed(Tick, (long)interval.TotalMilliseconds); }
            handler.PostDelayed(Tick, (long)interval.TotalMilliseconds);
        }

        static string Hex(byte[] bytes) => string.Concat(bytes.Select(b => b.ToString("x2")));

        /// <summary>Animation frames every 16 ms on the main looper.</summary>
        sealed class LooperTicker : Ticker
        {
            Timer timer;
            protected override void EnableTimer() => timer = new Timer(_ => handler.Post(() => SendSignals()), null, 16, 16);
            protected override void DisableTimer() { timer?.Dispose(); timer = null; }
        }

        sealed class DataFolderStorage : IIsolatedStorageFile
        {
            static string Full(string path) => Path.Combine(HostLog.DataFolder("files", ".forms"), path);
            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
                Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }

    /// <summary>Application.Properties, kept in the data folder.</summary>
    sealed class Deserializer : IDeserializer
    {
        static readonly string file = Path.Combine(HostLog.DataFolder("files"), "PropertyStore.forms");
        static DataContractSerializer Serializer => new DataContractSerializer(typeof(Dictionary<string, object>));

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            if (!File.Exists(file)) return Task.FromResult<IDictionary<string, object>>(null);
            using (var stream = File.OpenRead(file))
                return Task.FromResult((IDictionary<string, object>)Serializer.ReadObject(stream));
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            using (var stream = File.Create(file))
                Serializer.WriteObject(stream, new Dictionary<string, object>(properties));
            return Task.CompletedTask;
        }
    }

    sealed class AndroidDeviceInfo : DeviceInfo
    {
        public AndroidDeviceInfo() { CurrentOrientation = DeviceOrientation.Portrait; }
        /// <summary>
        /// These sizes, the scale and the portrait orientation are fixed in this stub, where
        /// Xamarin.Forms reads the display metrics and follows orientation changes.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    /// <summary>Device.Styles, built from Android's text appearances.</summary>
    sealed class AndroidSystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary
        {
            [Device.Styles.TitleStyleKey] = Text(24, FontAttributes.Bold),
            [Device.Styles.SubtitleStyleKey] = Text(16, FontAttributes.None),
            [Device.Styles.BodyStyleKey] = Text(14, FontAttributes.None),
            [Device.Styles.ListItemTextStyleKey] = Text(16, FontAttributes.None),
            [Device.Styles.ListItemDetailTextStyleKey] = Text(14, FontAttributes.None),
            [Device.Styles.CaptionStyleKey] = Text(12, FontAttributes.None),
        };

        static Style Text(double size, FontAttributes attributes) => new Style(typeof(Label))
        {
            Setters = { new Setter { Property = Label.FontSizeProperty, Value = size }, new Setter { Property = Label.FontAttributesProperty, Value = attributes } },
        };
    }

    /// <summary>App links, registered with the device's app index (recorded).</summary>
    sealed class AndroidAppIndexProvider : IAppIndexingProvider, IAppLinks
    {
        public IAppLinks AppLinks => this;
        public void RegisterLink(IAppLinkEntry appLink) => HostLog.Write($"appLink register {appLink.AppLinkUri} \"{appLink.Title}\"");
        public void DeregisterLink(IAppLinkEntry appLink) => DeregisterLink(appLink.AppLinkUri);
        public void DeregisterLink(Uri appLinkUri) => HostLog.Write("appLink deregister " + appLinkUri);
    }
}
