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
        long GetValueOrDefault(string key, long defaultValue, string fileName = null);
        double GetValueOrDefault(string key, double defaultValue, string fileName = null);
        decimal GetValueOrDefault(string key, decimal defaultValue, string fileName = null);
        DateTime GetValueOrDefault(string key, DateTime defaultValue, string fileName = null);
        Guid GetValueOrDefault(string key, Guid defaultValue, string fileName = null);

        bool AddOrUpdateValue(string key, string value, string fileName = null);
        bool AddOrUpdateValue(string key, bool value, string fileName = null);
        bool AddOrUpdateValue(string key, int value, string fileName = null);
        bool AddOrUpdateValue(string key, long value, string fileName = null);
        bool AddOrUpdateValue(string key, double value, string fileName = null);
        bool AddOrUpdateValue(string key, decimal value, string fileName = null);
        bool AddOrUpdateValue(string key, DateTime value, string fileName = null);
        bool AddOrUpdateValue(string key, Guid value, string fileName = null);

        void Remove(string key, string fileName = null);
        void Clear(string fileName = null);
        bool Contains(string key, string fileName = null);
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

        public long GetValueOrDefault(string key, long defaultValue, string fileName = null)
            => TryGet(key, fileName, out var s) && long.TryParse(s, NumberStyles.Integer, Invariant, out var v) ? v : defaultValue;

        public double GetValueOrDefault(string key, double defaultValue, string fileName = null)
            => TryGet(key, fileName, out var s) && double.TryParse(s, NumberStyles.Float, Invariant, out var v) ? v : defaultValue;

        public decimal GetValueOrDefault(string key, decimal defaultValue, string fileName = null)
            => TryGet(key, fileName, out var s) && decimal.TryParse(s, NumberStyles.Number, Invariant, out var v) ? v : defaultValue;

        public DateTime GetValueOrDefault(string key, DateTime defaultValue, string fileName = null)
            => TryGet(key, fileName, out var s) && DateTime.TryParse(s, Invariant, DateTimeStyles.RoundtripKind, out var v) ? v : defaultValue;

        public Guid GetValueOrDefault(string key, Guid defaultValue, string fileName = null)
            => TryGet(key, fileName, out var s) && Guid.TryParse(s, out var v) ? v : defaultValue;

        public bool AddOrUpdateValue(string key, string value, string fileName = null) => Set(key, value, fileName);
        public bool AddOrUpdateValue(string key, bool value, string fileName = null) => Set(key, value.ToString(Invariant), fileName);
        public bool AddOrUpdateValue(string key, int value, string fileName = null) => Set(key, value.ToString(Invariant), fileName);
        public bool AddOrUpdateValue(string key, long value, string fileName = null) => Set(key, value.ToString(Invariant), fileName);
        public bool AddOrUpdateValue(string key, double value, string fileName = null) => Set(key, value.ToString("R", Invariant), fileName);
        public bool AddOrUpdateValue(string key, decimal value, string fileName = null) => Set(key, value.ToString(Invariant), fileName);
        public bool AddOrUpdateValue(string key, DateTime value, string fileName = null) => Set(key, value.ToString("O", Invariant), fileName);
        public bool AddOrUpdateValue(string key, Guid value, string fileName = null) => Set(key, value.ToString("D"), fileName);

        public void Remove(string key, string fileName = null)
        {
            lock (_lock)
            {
                var values = Load(fileName);
                if (values.Remove(key))
                    Save(fileName, values);
            }
        }

        public void Clear(string fileName = null)
        {
            lock (_lock)
            {
                var values = Load(fileName);
                values.Clear();
                Save(fileName, values);
            }
        }

        public bool Contains(string key, string fileName = null)
        {
            lock (_lock)
                return Load(fileName).ContainsKey(key);
        }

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
