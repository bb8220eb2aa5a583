// Stands in for the phone's own key/value storage behind Xamarin.Essentials: a JSON file under the app's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    internal class FileStore
    {
        readonly string name;

        public FileStore(string name) => this.name = name;

        /// <summary>The app's data folder: $TELNETRA_DATA if set, else LocalApplicationData/TelneTra.</summary>
        static string Folder => Environment.GetEnvironmentVariable("TELNETRA_DATA") is string dir && dir.Length > 0 ? dir
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TelneTra");

        string FilePath => Path.Combine(Folder, name + ".json");

        Dictionary<string, string> Read() => File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        void Write(Dictionary<string, string> values)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
        }

        public string Get(string key)
        {
            lock (this)
                return Read().TryGetValue(key, out var value) ? value : null;
        }

        public void Set(string key, string value)
        {
            lock (this)
            {
                var values = Read();
                values[key] = value;
                Write(values);
            }
        }

        public bool Remove(string key)
        {
            lock (this)
            {
                var values = Read();
                var removed = values.Remove(key);
                if (removed)
                    Write(values);
                return removed;
            }
        }
    }
}
