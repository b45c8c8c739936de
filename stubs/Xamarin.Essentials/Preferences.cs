// Stand-in for Xamarin.Essentials' Preferences: string values kept in memory for the life of the
// process, as a phone keeps them between screens.
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static string Get(string key, string defaultValue)
        {
            lock (values) return values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void Set(string key, string value)
        {
            lock (values)
            {
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;
            }
        }

        public static bool ContainsKey(string key)
        {
            lock (values) return values.ContainsKey(key);
        }

        public static void Remove(string key)
        {
            lock (values) values.Remove(key);
        }
    }
}
