// Stand-in for Xamarin.Essentials' Preferences: string values kept in a file in the program's own
// folder, so that they outlast a run as a phone keeps them.
namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly DeviceFile values = new DeviceFile("preferences.txt");

        public static string Get(string key, string defaultValue) => values.Get(key) ?? defaultValue;

        public static void Set(string key, string value) => values.Set(key, value);

        public static bool ContainsKey(string key) => values.Get(key) != null;

        public static void Remove(string key) => values.Remove(key);
    }
}
