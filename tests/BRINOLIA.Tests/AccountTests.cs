using BRINOLIA.Host;
using BRINOLIA.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace BRINOLIA.Tests
{
    public class AccountTests : AppTest
    {
        [Fact]
        public async Task OpeningFillsTheStoredUserAndMovesAPlainPasswordToSecureStorage()
        {
            Preferences.Set("UserName", "jugador1");
            Preferences.Set("Password", "clave1");
            var registrations = Phone.PushRegistrations;

            Start();

            var login = WaitPage<LoginPage>();
            var entries = All<Entry>(login).ToList();
            Assert.Equal("jugador1", entries[0].Text);
            WaitFor(() => entries[1].Text == "clave1", "the stored password");
            Assert.Equal("clave1", await SecureStorage.GetAsync("Password"));
            Assert.False(Preferences.ContainsKey("Password"));
            WaitFor(() => Phone.PushRegistrations > registrations, "the push registration", 5);
        }
    }
}
