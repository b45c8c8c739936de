// Part of the Xamarin.Essentials stand-in: where the phone keeps Preferences and SecureStorage, a
// file of key and value lines in the program's own folder, so that values outlast a run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Loads the tab-separated, percent-escaped pairs once, then rewrites the whole file on every
    /// Set or Remove; setting null removes the key.
    /// </summary>
    class DeviceFile
    {
        readonly string path;
        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public DeviceFile(string name)
        {
            path = Path.Combine(AppContext.BaseDirectory, name);
            if (!File.Exists(path))
                return;
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split('\t');
                values[Uri.UnescapeDataString(parts[0])] = Uri.UnescapeDataString(parts[1]);
            }
        }

        public string Get(string key)
        {
            lock (values) return values.TryGetValue(key, out var value) ? value : null;
        }

        public void Set(string key, string value)
        {
            lock (values)
            {
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;
                Save();
            }
        }

        public bool Remove(string key)
        {
            lock (values)
            {
                var removed = values.Remove(key);
                Save();
                return removed;
            }
        }

        void Save() =>
            File.WriteAllLines(path, values.Select(v => Uri.EscapeDataString(v.Key) + "\t" + Uri.EscapeDataString(v.Value)));
    }
}
