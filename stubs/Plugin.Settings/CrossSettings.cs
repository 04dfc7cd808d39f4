// Stand-in for the Xam.Plugins.Settings package (not served here): the members MobileScanner
// calls, with the values kept in a small JSON file in the device's data folder
// (MobileScanner under the user's local application data folder), so they survive a restart as
// the device's preferences do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Plugin.Settings.Abstractions
{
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
        static readonly Lazy<Abstractions.ISettings> settings = new Lazy<Abstractions.ISettings>(() => new FileSettings());

        public static Abstractions.ISettings Current => settings.Value;

        class FileSettings : Abstractions.ISettings
        {
            readonly string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MobileScanner", "settings.json");

            Dictionary<string, string> Read()
            {
                return File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
            }

            public string GetValueOrDefault(string key, string defaultValue)
            {
                lock (this)
                    return Read().TryGetValue(key, out var value) ? value : defaultValue;
            }

            public bool AddOrUpdateValue(string key, string value)
            {
                lock (this)
                {
                    var values = Read();
                    values[key] = value;
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllText(path, JsonSerializer.Serialize(values));
                    return true;
                }
            }
        }
    }
}
