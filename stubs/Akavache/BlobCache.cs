// Stand-in for Akavache: blob caches kept in memory for the app's run, with absolute expiry, and JSON object calls on top.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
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
    /// The caches of the app. They live as long as the app runs: after a restart they are empty.
    /// </summary>
    public static class BlobCache
    {
        public static IBlobCache LocalMachine { get; } = new InMemoryBlobCache();

        public static void EnsureInitialized()
        {
        }
    }

    public class InMemoryBlobCache : IBlobCache
    {
        private readonly ConcurrentDictionary<string, (byte[] Data, DateTimeOffset? Expiration)> _Entries = new ConcurrentDictionary<string, (byte[], DateTimeOffset?)>();

        public IObservable<Unit> Insert(string key, byte[] data, DateTimeOffset? absoluteExpiration = null)
        {
            _Entries[key] = (data, absoluteExpiration);
            return Observable.Return(Unit.Default);
        }

        public IObservable<byte[]> Get(string key)
        {
            if (_Entries.TryGetValue(key, out var entry) && entry.Expiration <= DateTimeOffset.Now)
            {
                _Entries.TryRemove(key, out _);
                return Observable.Throw<byte[]>(new KeyNotFoundException($"The key '{key}' has expired."));
            }
            return entry.Data != null ? Observable.Return(entry.Data) : Observable.Throw<byte[]>(new KeyNotFoundException($"The key '{key}' isn't in the cache."));
        }

        public IObservable<Unit> InvalidateAll()
        {
            _Entries.Clear();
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
