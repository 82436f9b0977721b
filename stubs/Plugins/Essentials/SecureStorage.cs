// Stands in for Xamarin.Essentials' SecureStorage (GetAsync, SetAsync, Remove, RemoveAll): the
// values are kept in a JSON file in the app's data folder (Zalnetra.Stubs.DeviceHost.DataDirectory).
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Zalnetra.Stubs;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Key/value strings kept across runs.
    /// </summary>
    public static class SecureStorage
    {
        private static readonly object _lock = new object();

        private static string FilePath => Path.Combine(DeviceHost.DataDirectory, "securestorage.json");

        /// <summary>
        /// The value, or null when the key is not stored.
        /// </summary>
        public static Task<string> GetAsync(string key)
        {
            lock (_lock)
            {
                return Task.FromResult(Load().TryGetValue(key, out var value) ? value : null);
            }
        }

        public static Task SetAsync(string key, string value)
        {
            lock (_lock)
            {
                var values = Load();
                values[key] = value;
                Save(values);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// True when the key was stored.
        /// </summary>
        public static bool Remove(string key)
        {
            lock (_lock)
            {
                var values = Load();
                if (!values.Remove(key))
                {
                    return false;
                }

                Save(values);
                return true;
            }
        }

        public static void RemoveAll()
        {
            lock (_lock)
            {
                if (File.Exists(FilePath))
                {
                    File.Delete(FilePath);
                }
            }
        }

        private static Dictionary<string, string> Load()
        {
            return File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        private static void Save(Dictionary<string, string> values)
        {
            Directory.CreateDirectory(DeviceHost.DataDirectory);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
        }
    }
}
