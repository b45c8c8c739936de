/*
 * Handles sign-in. The constructor restores the last user name from Preferences and starts loading
 * a saved password from SecureStorage. The login command sends the credentials to the web API
 * behind a loading popup; on success it stores the user name, password, user id and token, then
 * replaces the root page with AppShell. The free command opens AppShellFree without any
 * credentials. A password still kept in plain Preferences is moved into SecureStorage when it is
 * first loaded.
 */
using BRINOLIA.DataHelpers;
using BRINOLIA.Helpers;
using BRINOLIA.Models;
using BRINOLIA.Views;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BRINOLIA.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        private string _userName;

        public string UserName
        {
            get => _userName;
            set
            {
                _userName = value;
                OnPropertyChanged(nameof(UserName));
            }
        }

        private string _password;

        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        /// <summary>
        /// Set only by the constructor and passed to the AppShell constructor after a successful
        /// login.
        /// </summary>
        private bool _isFree;

        public Command LoginCommand { get; }
        public Command LoginFreeCommand { get; }



        public LoginViewModel(bool isFree = false)
        {
            LoginCommand = new Command(OnLoginClicked);
            LoginFreeCommand = new Command(OnLoginFreeClicked);

            UserName = Preferences.Get("UserName", string.Empty);
            Password = string.Empty;
            _isFree = isFree;

            // Not awaited, so Password may be filled after the constructor returns.
            LoadStoredPassword();
        }

        private async void LoadStoredPassword()
        {
            try
            {
                var password = await SecureStorage.GetAsync("Password");
                // Moves a password left in plain Preferences into SecureStorage. The removal comes
                // after the secure write, so if that write throws, the old value stays for the
                // next attempt.
                if (password == null && Preferences.ContainsKey("Password"))
                {
                    password = Preferences.Get("Password", string.Empty);
                    await SecureStorage.SetAsync("Password", password);
                    Preferences.Remove("Password");
                }

                // Only fills an empty field, so text typed before the lookup finishes is kept.
                if (string.IsNullOrEmpty(Password))
                {
                    Password = password ?? string.Empty;
                }
            }
            catch (Exception)
            {
            }
        }

        private async void OnLoginClicked(object obj)
        {
            CustomLoaderPage loadingPage = new CustomLoaderPage();
            await PopupNavigation.Instance.PushAsync(loadingPage, true);

            ProxyWebApi proxyWebApi = new ProxyWebApi();
            var response = await proxyWebApi.LogInMobile(UserName, Password);

            // The loader is removed before the result is checked, so an error popup pushed next is
            // not covered by it.
            await PopupNavigation.Instance.RemovePageAsync(loadingPage, true);
            if (response.Success)
            {
                Preferences.Set("UserName", UserName);
                try
                {
                    await SecureStorage.SetAsync("Password", Password ?? string.Empty);
                }
                catch (Exception)
                {
                }
                // Any plain-text copy is dropped even if the SecureStorage write above failed,
                // because that failure is swallowed.
                Preferences.Remove("Password");
                Preferences.Set("UserId", response.Value.Id.ToString());
                Preferences.Set("Token", response.Value.Token.ToString());

                Application.Current.MainPage = new AppShell(_isFree);
            }
            else
            {
                await PopupNavigation.Instance.PushAsync(new MessagePage(response.Errors.First()), true);
            }
        }

        private void OnLoginFreeClicked(object obj)
        {
            Application.Current.MainPage = new AppShellFree();
        }
    }
}
