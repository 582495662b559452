// Stand-in for the Xam.Plugins.Settings package (not served here): a key-value settings store kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// This stub's interface takes only string, bool and int values and no file name, whereas the
    /// package's ISettings also has overloads for other types such as long, double, Guid and
    /// DateTime, plus Remove, Clear and Contains.
    /// </summary>
    public interface ISettings
    {
        bool AddOrUpdateValue(string key, string value);
        bool AddOrUpdateValue(string key, bool value);
        bool AddOrUpdateValue(string key, int value);

        string GetValueOrDefault(string key, string defaultValue);
        bool GetValueOrDefault(string key, bool defaultValue);
        int GetValueOrDefault(string key, int defaultValue);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        static readonly Lazy<ISettings> _current = new Lazy<ISettings>(() => new MemorySettings());

        public static ISettings Current => _current.Value;
    }

    /// <summary>Values live as long as the process; a value read back as another type is converted.</summary>
    class MemorySettings : ISettings
    {
        /// <summary>
        /// Values are held only in this dictionary, whereas the package writes them through to the
        /// platform's preferences store (SharedPreferences on Android, NSUserDefaults on iOS),
        /// where they outlast an app restart.
        /// </summary>
        readonly object _lock = new object();
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public bool AddOrUpdateValue(string key, string value) => Put(key, value);
        public bool AddOrUpdateValue(string key, bool value) => Put(key, value);
        public bool AddOrUpdateValue(string key, int value) => Put(key, value);

        public string GetValueOrDefault(string key, string defaultValue) => Get(key, defaultValue);
        public bool GetValueOrDefault(string key, bool defaultValue) => Get(key, defaultValue);
        public int GetValueOrDefault(string key, int defaultValue) => Get(key, defaultValue);

        bool Put(string key, object value)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));
            lock (_lock)
            {
                // Like the platform stores, a null string removes the key.
                if (value == null)
                    return _values.Remove(key);
                bool changed = !_values.TryGetValue(key, out var old) || !Equals(old, value);
                _values[key] = value;
                return changed;
            }
        }

        T Get<T>(string key, T defaultValue)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));
            object value;
            lock (_lock)
            {
                if (!_values.TryGetValue(key, out value))
                    return defaultValue;
            }
            if (value is T typed)
                return typed;
            try
            {
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException)
            {
                return defaultValue;
            }
        }
    }
}
