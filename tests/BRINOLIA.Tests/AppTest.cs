/*
 * Base for xUnit tests that drive the whole app on the host phone. Before each test,
 * InitializeAsync starts a new Server, sets BRINOLIA_API_URL to its ApiUrl, and clears stored
 * log-in values and open popups. The helpers find controls in the page tree, tap and fill them,
 * then poll with WaitFor, because the app's work ends asynchronously. Tests run one at a time
 * because the phone, Preferences, SecureStorage and the popup stack are static state shared by
 * every test.
 */
using BRINOLIA.Host;
using BRINOLIA.ViewModels;
using BRINOLIA.Views;
using Rg.Plugins.Popup.Services;
using WebApiGP;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BRINOLIA.Tests
{
    /// <summary>
    /// Each test gets a fresh stand-in server and a phone with nothing stored, then drives the app
    /// through its pages as a user does.
    /// </summary>
    public abstract class AppTest : IAsyncLifetime
    {
        protected static readonly Guid Varonil = new Guid("60C34C1C-7DA2-49A1-9DAB-6FE3DFB782BD");
        protected static readonly Guid Femenil = new Guid("91233E98-9E44-468D-9339-11B3AF3A27DE");
        protected static readonly Guid Jugador1 = new Guid("00000001-0000-0000-0000-000000000001");

        protected Server Server { get; private set; }

        public async Task InitializeAsync()
        {
            Server = await Server.StartAsync("http://127.0.0.1:0");
            Environment.SetEnvironmentVariable("BRINOLIA_API_URL", Server.ApiUrl);
            // Preferences and SecureStorage are kept in files that outlast a run, so values a
            // previous test or run stored would otherwise log the app in before the test starts.
            foreach (var key in new[] { "UserName", "Password", "UserId", "Token" })
                Preferences.Remove(key);
            SecureStorage.Remove("Password");
            foreach (var popup in PopupNavigation.Instance.PopupStack)
                await PopupNavigation.Instance.RemovePageAsync(popup);
        }

        public async Task DisposeAsync()
        {
            // Lets what the last step started finish before its server goes.
            await Task.Delay(100);
            await Server.DisposeAsync();
        }

        protected static App Start() => Phone.Start();

        /// <summary>Waits until the probe gives a value (not null, not false).</summary>
        protected static T WaitFor<T>(Func<T> probe, string what, int seconds = 10)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (true)
            {
                T value = default;
                // An exception from the probe counts as not yet ready until the deadline; after
                // it, the filter fails and the exception reaches the caller.
                try
                {
                    value = probe();
                }
                catch (Exception) when (DateTime.UtcNow < until)
                {
                }
                // Any non-null value except false ends the wait, so a probe can return a page, a
                // string or true; a probe giving null or false is polled again every 20 ms.
                if (value != null && !(value is bool b && !b))
                    return value;
                // The message carries the current screen text, so a failing test shows what the
                // phone displayed.
                if (DateTime.UtcNow >= until)
                    throw new TimeoutException("Waited in vain for " + what + Environment.NewLine + Phone.Screen());
                Thread.Sleep(20);
            }
        }

        /// <summary>Waits until the page shown is a T and no loader covers it.</summary>
        protected static T WaitPage<T>() where T : Page =>
            WaitFor(() => Phone.CurrentPage is T page && !Phone.Popups.OfType<CustomLoaderPage>().Any() ? page : null, typeof(T).Name);

        protected static IEnumerable<TView> All<TView>(Element root) => Phone.Descendants(root).OfType<TView>();

        /// <summary>
        /// Single throws when no button, or more than one, has the text, so an ambiguous caption
        /// fails the test instead of tapping the wrong button.
        /// </summary>
        protected static Button ButtonOf(Element root, string text) =>
            All<Button>(root).Single(b => b.Text == text);

        protected static void Tap(Element root, string text) =>
            ((IButtonController)ButtonOf(root, text)).SendClicked();

        /// <summary>
        /// Entries are matched by their order in the page tree, and a null text leaves that entry
        /// untouched; for example, Fill(page, null, "x") sets only the second entry.
        /// </summary>
        protected static void Fill(Element root, params string[] texts)
        {
            var entries = All<Entry>(root).ToList();
            for (var i = 0; i < texts.Length; i++)
            {
                if (texts[i] != null)
                    entries[i].Text = texts[i];
            }
        }

        /// <summary>Waits for a message popup, with no loader left, and gives its text.</summary>
        protected static string WaitMessage() =>
            WaitFor(() => Phone.Popups.LastOrDefault() is MessagePage message && !Phone.Popups.OfType<CustomLoaderPage>().Any()
                ? ((MessageViewModel)message.BindingContext).MessageError : null, "a message");

        protected static void CloseMessage()
        {
            // Waits for the stack to shrink by exactly one, since a loader or another popup may
            // stay below the message.
            var count = Phone.Popups.Count;
            Tap(Phone.Popups.Last(), "Cerrar");
            WaitFor(() => Phone.Popups.Count == count - 1, "the message to close");
        }

        /// <summary>
        /// Single throws unless the page holds exactly one selectable items view.
        /// </summary>
        protected static void Select(Page page, object item) =>
            All<SelectableItemsView>(page).Single().SelectedItem = item;

        protected static Shell Shell => (Shell)Application.Current.MainPage;

        /// <summary>Picks a flyout entry by its title, as the flyout's renderer does.</summary>
        protected static void Flyout(string title) =>
            ((IShellController)Shell).OnFlyoutItemSelected(Shell.Items.Single(i => i.Title == title));

        /// <summary>
        /// Only submits the form; the caller waits for the next page or message itself.
        /// </summary>
        protected static void LogIn(string user, string password)
        {
            var login = WaitPage<LoginPage>();
            Fill(login, user, password);
            Tap(login, "Ingresar");
        }
    }
}
