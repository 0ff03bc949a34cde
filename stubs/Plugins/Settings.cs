// Stand-in for the Xam.Plugins.Settings package, which NuGet does not serve here.
// The values are kept in a JSON file under the user's local application data folder.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Only the string pair of the plugin's typed get and set methods exists here.
    /// </summary>
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool AddOrUpdateValue(string key, string value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();
    }

    class FileSettings : ISettings
    {
        static readonly object gate = new object();

        static string FilePath
        {
            get { return Path.Combine(PCLStorage.FileSystem.Current.LocalStorage.Path, "settings.json"); }
        }

        static Dictionary<string, string> Load()
        {
            return File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }

        public string GetValueOrDefault(string key, string defaultValue)
        {
            lock (gate)
                return Load().TryGetValue(key, out string value) ? value : defaultValue;
        }

        // A null value removes the key.
        public bool AddOrUpdateValue(string key, string value)
        {
            lock (gate)
            {
                var values = Load();
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
                return true;
            }
        }
    }
}
