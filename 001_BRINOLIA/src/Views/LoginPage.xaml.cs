/*
 * Login screen code-behind that sets a login view model as binding context, starts
 * push-notification device registration two seconds after construction, loads two remote images
 * with caching, and sends taps to user registration, password recovery or an Instagram profile.
 * Registration and recovery replace the application's main page outright, then pop the navigation
 * stack to root. When the page is reached with a data query parameter, its setter swaps in a view
 * model built with true instead of false.
 */
using BRINOLIA.Services;
using BRINOLIA.ViewModels;
using System;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using BRINOLIA.Controls;
using System.Threading.Tasks;
namespace BRINOLIA.Views
{
    [QueryProperty("Data", "data")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        readonly INotificationRegistrationService _notificationRegistrationService;

        /// <summary>
        /// The incoming value is ignored; any assignment through the data query parameter just
        /// replaces the binding context with a LoginViewModel constructed with true.
        /// </summary>
        public string Data {
            set {
                BindingContext = new LoginViewModel(true);
            }
        }
        public LoginPage()
        {
            InitializeComponent();
            BindingContext = new LoginViewModel(false);
            _notificationRegistrationService = ServiceContainer.Resolve<INotificationRegistrationService>();
            // Registration runs in a continuation two seconds later and is not awaited, so the
            // constructor returns at once; its outcome is only written to the console.
            Task.Delay(2000).ContinueWith(p => {
                _notificationRegistrationService.RegisterDeviceAsync().ContinueWith(task => {
                    Console.WriteLine((task.IsFaulted ? task.Exception.Message : "Device registered"));
                });
            });
            // TimeSpan(5, 0, 0, 0) is five days, so a cached copy is reused for that long.
            sponsorImage.Source = new UriImageSource
            {
                Uri = new Uri("https://media.example/sponsor.png"),
                CachingEnabled = true,
                CacheValidity = new TimeSpan(5, 0, 0, 0)
            };
            instaLogo.Source = new UriImageSource
            {
                Uri = new Uri("https://media.example/insta.png"),
                CachingEnabled = true,
                CacheValidity = new TimeSpan(5, 0, 0, 0)
            };
        }

        void LogIn(object sender, EventArgs e){
           
        }

        async void RegisterUser(object sender, EventArgs e)
        {
            // Replacing MainPage instead of pushing means the login page is no longer on a stack
            // the user can go back to.
            Application.Current.MainPage = new RegisterUserPage();
            await Navigation.PopToRootAsync();
        }
        async void RecoveryPassword(object sender, EventArgs e)
        {

            Application.Current.MainPage = new S1RecoveryPasswordPage();
            await Navigation.PopToRootAsync();
        }

        string EncodeHeader(string user, string password)
        {
            // Joins user and password with a colon and Base64-encodes the UTF-8 bytes; user "a"
            // and password "b" give "YTpi".
            return Convert.ToBase64String(Encoding.UTF8.GetBytes($"{user}:{password}"));
        }
        void ShowAlert(string message)
            => MainThread.BeginInvokeOnMainThread(() => DisplayAlert("BRINOLIA by GP", message, "OK")
            .ContinueWith(task => {
                // The rethrow happens inside the continuation task, so it faults that task rather
                // than reaching the caller of ShowAlert.
                if (task.IsFaulted)
                {
                    throw task.Exception;
                }
            }));

        void OnImageNameTapped(object sender, EventArgs e)
        {
            // The profile is opened through the instagram URI scheme, dispatched on the main
            // thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                Device.OpenUri(new Uri("instagram://user?username=sample.racing.club"));
            });
        }
    }
} 
