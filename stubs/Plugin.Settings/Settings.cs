// Stand-in for the Xam.Plugins.Settings package: app settings kept in a JSON file so they survive restarts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue, string fileName = null);
        bool GetValueOrDefault(string key, bool defaultValue, string fileName = null);
        int GetValueOrDefault(string key, int defaultValue, string fileName = null);

        bool AddOrUpdateValue(string key, string value, string fileName = null);
        bool AddOrUpdateValue(string key, bool value, string fileName = null);
        bool AddOrUpdateValue(string key, int value, string fileName = null);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        private static readonly FileSettings Settings = new FileSettings();

        public static ISettings Current => Settings;

        public static void Reload()
        {
            Settings.DropCache();
        }
    }

    /// <summary>
    /// Settings are kept as strings in a JSON file per fileName (settings.json when none is given),
    /// under RALRIBEX_DATA or else the local application data folder. The real package uses the
    /// platform's own store, such as Android's SharedPreferences. Each file is read once and cached
    /// until CrossSettings.Reload, and a failed write returns false instead of throwing.
    /// </summary>
    internal sealed class FileSettings : ISettings
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
        private readonly object _lock = new object();
        private readonly Dictionary<string, Dictionary<string, string>> _files = new Dictionary<string, Dictionary<string, string>>();

        public void DropCache()
        {
            lock (_lock)
                _files.Clear();
        }

        public string GetValueOrDefault(string key, string defaultValue, string fileName = null)
            => TryGet(key, fileName, out var s) ? s : defaultValue;

        public bool GetValueOrDefault(string key, bool defaultValue, string fileName = null)
            => TryGet(key, fileName, out var s) && bool.TryParse(s, out var v) ? v : defaultValue;

        public int GetValueOrDefault(string key, int defaultValue, string fileName = null)
            => TryGet(key, fileName, out var s) && int.TryParse(s, NumberStyles.Integer, Invariant, out var v) ? v : defaultValue;

        public bool AddOrUpdateValue(string key, string value, string fileName = null) => Set(key, value, fileName);
        public bool AddOrUpdateValue(string key, bool value, string fileName = null) => Set(key, value.ToString(Invariant), fileName);
        public bool AddOrUpdateValue(string key, int value, string fileName = null) => Set(key, value.ToString(Invariant), fileName);

        private bool TryGet(string key, string fileName, out string value)
        {
            lock (_lock)
                return Load(fileName).TryGetValue(key, out value);
        }

        private bool Set(string key, string value, string fileName)
        {
            lock (_lock)
            {
                var values = Load(fileName);
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;
                return Save(fileName, values);
            }
        }

        private static string FilePath(string fileName)
        {
            string folder = Environment.GetEnvironmentVariable("RALRIBEX_DATA");
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RalriBex");
            return Path.Combine(folder, string.IsNullOrEmpty(fileName) ? "settings.json" : fileName + ".json");
        }

        private Dictionary<string, string> Load(string fileName)
        {
            string path = FilePath(fileName);
            if (!_files.TryGetValue(path, out var values))
            {
                values = File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                    : new Dictionary<string, string>();
                _files[path] = values;
            }
            return values;
        }

        private static bool Save(string fileName, Dictionary<string, string> values)
        {
            string path = FilePath(fileName);
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                string temp = path + ".tmp";
                File.WriteAllText(temp, JsonSerializer.Serialize(values));
                File.Move(temp, path, true);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
