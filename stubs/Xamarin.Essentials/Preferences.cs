// Stand-in for Xamarin.Essentials: Preferences and SecureStorage, each a JSON file of key/value strings in the data folder.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    internal class FileStore
    {
        private readonly string _Name;

        internal FileStore(string name) => _Name = name;

        private string Path => System.IO.Path.Combine(FileSystem.AppDataDirectory, _Name);

        private Dictionary<string, string> Load() => File.Exists(Path)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(Path)) ?? new Dictionary<string, string>()
            : new Dictionary<string, string>();

        internal string Get(string key)
        {
            lock (this) return Load().TryGetValue(key, out var value) ? value : null;
        }

        internal bool Update(string key, string value)
        {
            lock (this)
            {
                var all = Load();
                var found = all.Remove(key);
                if (value != null) all[key] = value;
                File.WriteAllText(Path, JsonConvert.SerializeObject(all));
                return found;
            }
        }
    }

    public static class Preferences
    {
        private static readonly FileStore _Store = new FileStore("preferences.json");

        public static string Get(string key, string defaultValue) => _Store.Get(key) ?? defaultValue;

        public static bool Get(string key, bool defaultValue) => bool.TryParse(_Store.Get(key), out var value) ? value : defaultValue;

        public static void Set(string key, string value) => _Store.Update(key, value);

        public static void Set(string key, bool value) => _Store.Update(key, value.ToString(CultureInfo.InvariantCulture));

        public static void Remove(string key) => _Store.Update(key, null);
    }

    public static class SecureStorage
    {
        /// <summary>
        /// Values are kept as plain JSON text, like preferences, whereas Essentials encrypts
        /// SecureStorage values with the platform's key store.
        /// </summary>
        private static readonly FileStore _Store = new FileStore("securestorage.json");

        public static Task<string> GetAsync(string key) => Task.FromResult(_Store.Get(key));

        public static Task SetAsync(string key, string value)
        {
            _Store.Update(key, value);
            return Task.CompletedTask;
        }

        public static bool Remove(string key) => _Store.Update(key, null);
    }
}
