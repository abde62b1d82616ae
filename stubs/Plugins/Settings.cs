// Stand-in for Plugin.Settings (Xam.Plugins.Settings): values persist in settings.xml in the app's
// data folder (LocalApplicationData), so they survive a restart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue, string fileName = null);
        bool GetValueOrDefault(string key, bool defaultValue, string fileName = null);
        bool AddOrUpdateValue(string key, string value, string fileName = null);
        bool AddOrUpdateValue(string key, bool value, string fileName = null);
        void Remove(string key, string fileName = null);
        void Clear(string fileName = null);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        private static readonly Lazy<ISettings> Implementation = new Lazy<ISettings>(() => new SettingsImplementation());

        public static ISettings Current => Implementation.Value;
    }

    public class SettingsImplementation : ISettings
    {
        private readonly object _lock = new object();

        private static string FilePath(string fileName) => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            (fileName ?? "settings") + ".xml");

        private Dictionary<string, string> Load(string fileName)
        {
            var path = FilePath(fileName);
            return File.Exists(path)
                ? XDocument.Load(path).Root.Elements("add").ToDictionary(e => (string)e.Attribute("key"), e => (string)e.Attribute("value"))
                : new Dictionary<string, string>();
        }

        private void Save(Dictionary<string, string> values, string fileName)
        {
            // A null value is written as an empty string, so it reads back as "" instead of the
            // default; Plugin.Settings removes the key on null.
            new XDocument(new XElement("settings", values.Select(v => new XElement("add", new XAttribute("key", v.Key), new XAttribute("value", v.Value ?? "")))))
                .Save(FilePath(fileName));
        }

        public string GetValueOrDefault(string key, string defaultValue, string fileName = null)
        {
            lock (_lock) return Load(fileName).TryGetValue(key, out var value) ? value : defaultValue;
        }

        public bool GetValueOrDefault(string key, bool defaultValue, string fileName = null)
        {
            var value = GetValueOrDefault(key, (string)null, fileName);
            return value == null ? defaultValue : bool.Parse(value);
        }

        public bool AddOrUpdateValue(string key, string value, string fileName = null)
        {
            lock (_lock)
            {
                var values = Load(fileName);
                values[key] = value;
                Save(values, fileName);
            }
            return true;
        }

        public bool AddOrUpdateValue(string key, bool value, string fileName = null) => AddOrUpdateValue(key, value.ToString(), fileName);

        public void Remove(string key, string fileName = null)
        {
            lock (_lock)
            {
                var values = Load(fileName);
                if (values.Remove(key))
                    Save(values, fileName);
            }
        }

        public void Clear(string fileName = null)
        {
            lock (_lock) Save(new Dictionary<string, string>(), fileName);
        }
    }
}
