// Stand-in for Akavache: the device's blob cache, one file per key in the app's data folder (TALMELIX_DATA, else <temp>/talmelix),
// kept across starts until its absolute expiry, with JSON object calls on top.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive;
using System.Reactive.Linq;
using System.Text;
using Newtonsoft.Json;

namespace Akavache
{
    public interface IBlobCache
    {
        IObservable<Unit> Insert(string key, byte[] data, DateTimeOffset? absoluteExpiration = null);
        IObservable<byte[]> Get(string key);
        IObservable<Unit> InvalidateAll();
    }

    /// <summary>
    /// The caches of the app. LocalMachine is kept on the device: a next start reads what the last run stored.
    /// </summary>
    public static class BlobCache
    {
        public static IBlobCache LocalMachine { get; } = new FolderBlobCache();

        public static void EnsureInitialized()
        {
        }
    }

    /// <summary>Each entry is a file: the expiry's UTC ticks (0 for none), then the bytes.</summary>
    internal class FolderBlobCache : IBlobCache
    {
        private readonly object _Gate = new object();

        private static string Folder => Directory.CreateDirectory(Path.Combine(Environment.GetEnvironmentVariable("TALMELIX_DATA") ?? Path.Combine(Path.GetTempPath(), "talmelix"), "BlobCache")).FullName;

        private static string FileOf(string key) => Path.Combine(Folder, Uri.EscapeDataString(key));

        public IObservable<Unit> Insert(string key, byte[] data, DateTimeOffset? absoluteExpiration = null)
        {
            lock (_Gate)
                using (var writer = new BinaryWriter(File.Create(FileOf(key))))
                {
                    writer.Write(absoluteExpiration?.UtcTicks ?? 0L);
                    writer.Write(data);
                }
            return Observable.Return(Unit.Default);
        }

        public IObservable<byte[]> Get(string key)
        {
            lock (_Gate)
            {
                var file = FileOf(key);
                if (!File.Exists(file))
                    return Observable.Throw<byte[]>(new KeyNotFoundException($"The key '{key}' isn't in the cache."));
                var bytes = File.ReadAllBytes(file);
                var expiration = BitConverter.ToInt64(bytes, 0);
                if (expiration != 0 && expiration <= DateTimeOffset.UtcNow.UtcTicks)
                {
                    File.Delete(file);
                    return Observable.Throw<byte[]>(new KeyNotFoundException($"The key '{key}' has expired."));
                }
                var data = new byte[bytes.Length - sizeof(long)];
                Array.Copy(bytes, sizeof(long), data, 0, data.Length);
                return Observable.Return(data);
            }
        }

        public IObservable<Unit> InvalidateAll()
        {
            lock (_Gate)
                foreach (var file in Directory.GetFiles(Folder))
                    File.Delete(file);
            return Observable.Return(Unit.Default);
        }
    }

    public static class JsonSerializationMixin
    {
        public static IObservable<Unit> InsertObject<T>(this IBlobCache blobCache, string key, T value, DateTimeOffset? absoluteExpiration = null)
            => blobCache.Insert(key, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value)), absoluteExpiration);

        public static IObservable<T> GetObject<T>(this IBlobCache blobCache, string key)
            => blobCache.Get(key).Select(data => JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(data)));
    }
}
