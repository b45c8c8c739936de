// Stand-in for Xamarin.Essentials' SecureStorage: values kept in a file in the program's own folder,
// so that they outlast a run as on a phone.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        static readonly DeviceFile values = new DeviceFile("securestorage.txt");

        public static Task<string> GetAsync(string key) => Task.FromResult(values.Get(key));

        public static Task SetAsync(string key, string value)
        {
            values.Set(key, value);
            return Task.CompletedTask;
        }

        public static bool Remove(string key) => values.Remove(key);
    }
}
