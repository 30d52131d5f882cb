using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Akavache;

namespace TalmeLix
{
    /// <summary>
    /// The app's offline copy of the lists it last loaded, kept until their expiry.
    /// </summary>
    public static class Cache
    {
        /// <summary>
        /// The stored value, or the default when the key was never stored or has expired.
        /// </summary>
        public static async Task<T> GetObjectFromCacheAsync<T>(string key)
        {
            try
            {
                return await BlobCache.LocalMachine.GetObject<T>(key);
            }
            catch (KeyNotFoundException)
            {
                return default;
            }
        }

        public static async Task StoreInCacheAsync<T>(string key, T value, DateTimeOffset expiration)
            => await BlobCache.LocalMachine.InsertObject(key, value, expiration);

        public static async Task ClearBlobCacheAsync()
            => await BlobCache.LocalMachine.InvalidateAll();
    }
}
