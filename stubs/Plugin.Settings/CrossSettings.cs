// Stand-in for the Xam.Plugins.Settings package, which is not served here: the values are kept,
// one "key=value" line each, in a small file in the app's private storage, so that they outlast a
// restart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        bool GetValueOrDefault(string key, bool defaultValue);
        bool AddOrUpdateValue(string key, bool value);
    }
}

namespace Plugin.Settings
{
    public class CrossSettings : ISettings
    {
        public static ISettings Current { get; } = new CrossSettings();

        static string FilePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "settings.txt"); }
        }

        static Dictionary<string, string> Read()
        {
            if (!File.Exists(FilePath))
                return new Dictionary<string, string>();
            return File.ReadAllLines(FilePath).Select(l => l.Split(new[] { '=' }, 2)).Where(p => p.Length == 2)
                .ToDictionary(p => p[0], p => p[1]);
        }

        public bool GetValueOrDefault(string key, bool defaultValue)
        {
            bool value;
            return Read().TryGetValue(key, out var text) && bool.TryParse(text, out value) ? value : defaultValue;
        }

        public bool AddOrUpdateValue(string key, bool value)
        {
            var values = Read();
            values[key] = value.ToString();
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));
            return true;
        }
    }
}
