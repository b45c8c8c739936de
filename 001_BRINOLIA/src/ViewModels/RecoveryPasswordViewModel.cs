/*
 * Drives password recovery in steps, with the step number chosen by the constructor. In step 0,
 * PhoneVerification sends the user name and email to the web API; on success it stores the
 * returned Id and UserId and sets IsVerified. Validation then submits those ids with the entered
 * code and, if the code is accepted, replaces the root page with ChangePasswordPage, passing the
 * same ids. In step 1, built with those ids, ChangePassword checks that both entries match before
 * asking the API to set the new password and returning to LoginPage. Cancel returns to LoginPage
 * from either step.
 */
using BRINOLIA.DataHelpers;
using BRINOLIA.Helpers;
using BRINOLIA.Models;
using BRINOLIA.Views;
using Rg.Plugins.Popup.Services;
using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BRINOLIA.ViewModels
{
    public class RecoveryPasswordViewModel : BaseViewModel, INotifyPropertyChanged
    {
        private string _userName;
        private string _email;
        private string _verificationCode;
        /// <summary>
        /// Starts false and is set true only after the API accepts the user name and email. Its
        /// setter raises PropertyChanged so bound views update.
        /// </summary>
        private bool _isVerified;
        private string _password;
        private string _repeatPassword;

        public string UserName
        {
            get => _userName;
            set
            {
                _userName = value;
                OnPropertyChanged(nameof(UserName));
            }
        }

        public string Email
        {
            get => _email;
            set
            {
                _email = value;
                OnPropertyChanged(nameof(Email));
            }
        }

        public string VerificationCode
        {
            get => _verificationCode;
            set
            {
                _verificationCode = value;
                OnPropertyChanged(nameof(VerificationCode));
            }
        }


        public bool IsVerified
        {
            get => _isVerified;
            set
            {
                _isVerified = value;
                OnPropertyChanged(nameof(IsVerified));
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                OnPropertyChanged(nameof(Password));
                // Re-evaluates ChangePasswordAllowed on each change, so the command becomes
                // enabled once both password fields have text.
                ChangePasswordCommand.ChangeCanExecute();
            }
        }

        public string RepeatPassword
        {
            get => _repeatPassword;
            set
            {
                _repeatPassword = value;
                OnPropertyChanged(nameof(RepeatPassword));
                ChangePasswordCommand.ChangeCanExecute();
            }
        }

        /// <summary>
        /// Only checks that both fields are non-whitespace; whether they match is checked later,
        /// inside ChangePassword. For example, "abc" and "abd" enable the command but are rejected
        /// there.
        /// </summary>
        public bool ChangePasswordAllowed(object obj)
        {
            return !string.IsNullOrWhiteSpace(Password) && !string.IsNullOrWhiteSpace(RepeatPassword);
        }

        public Command ChangePasswordCommand { get; }

        public Command PhoneVerificationCommand { get; }
        public Command ValidationCommand { get; }
        public Command CancelCommand { get; }

        /// <summary>
        /// Both ids keep their Guid.Empty default until PhoneVerification succeeds in step 0 or the
        /// step 1 constructor supplies them. Validation and ChangePassword send whatever values are
        /// held at the time.
        /// </summary>
        private Guid _id = Guid.Empty;

        private Guid _userId = Guid.Empty;


        public RecoveryPasswordViewModel(int step, Guid id, Guid userId)
        {
            // Only the commands for the given step are created, so a step other than 0 or 1 gets
            // just CancelCommand.
            if (step == 0)
            {
                PhoneVerificationCommand = new Command(PhoneVerification);
                ValidationCommand = new Command(Validation);
            }
            else if (step == 1)
            {
                ChangePasswordCommand = new Command(ChangePassword, ChangePasswordAllowed);
                _id = id;
                _userId = userId;
            }

            CancelCommand = new Command(Cancel);
            IsVerified = false;
        }

        private async void ChangePassword(object obj)
        {
            CustomLoaderPage loadingPage = new CustomLoaderPage();
            await PopupNavigation.Instance.PushAsync(loadingPage, true);

            // Compared with ordinal string equality before any network call. A mismatch only shows
            // a message and leaves the user on the page.
            if (_password != _repeatPassword)
            {
                await PopupNavigation.Instance.PushAsync(new MessagePage("Las contraseñas no coinciden."), true);
            }
            else
            {
                ProxyWebApi proxyWebApi = new ProxyWebApi();
                var response = await proxyWebApi.ChangePassword(_id, _userId, _password);
                if (response.Success)
                {
                    await PopupNavigation.Instance.PushAsync(new MessagePage("Su contraseña ha sido actualizada satisfactoriamente."), true);

                    // The success message popup is pushed before the root page is swapped to a new
                    // LoginPage.
                    Application.Current.MainPage = new LoginPage();
                }
                else
                {
                    await PopupNavigation.Instance.PushAsync(new MessagePage(response.Errors.First()), true);
                }
            }
            // Runs after every branch, so the loader is closed by reference while any message
            // popup pushed above it remains.
            await PopupNavigation.Instance.RemovePageAsync(loadingPage, true);
        }


        private async void Validation(object obj)
        {
            ProxyWebApi proxyWebApi = new ProxyWebApi();
            CustomLoaderPage loadingPage = new CustomLoaderPage();
            await PopupNavigation.Instance.PushAsync(loadingPage, true);
            var response = await proxyWebApi.ValidationPasswordReset(_id, _userId, _verificationCode);
            if (response.Success)
            {
                // Replaces the root page rather than pushing onto it, passing the two ids obtained
                // in PhoneVerification along.
                Application.Current.MainPage = new ChangePasswordPage(_id, _userId);
            }
            else
            {
                await PopupNavigation.Instance.PushAsync(new MessagePage(response.Errors.First()), true);
            }
            await PopupNavigation.Instance.RemovePageAsync(loadingPage, true);
        }

        private async void PhoneVerification(object obj)
        {
            CustomLoaderPage loadingPage = new CustomLoaderPage();
            await PopupNavigation.Instance.PushAsync(loadingPage, true);

            ProxyWebApi proxyWebApi = new ProxyWebApi();
            var result = await proxyWebApi.VerificationUserForPasswordReset(_userName, _email);
            if (result.Success)
            {
                await PopupNavigation.Instance.PushAsync(new MessagePage("Sus datos han sido validados satisfactoriamente. Se ha enviado un código de verificación a su número telefónico registrado."), true);
                IsVerified = true;
                // These returned ids are what Validation later sends along with the verification
                // code.
                _id = result.Value.Id;
                _userId = result.Value.UserId;
            }
            else
            {
                await PopupNavigation.Instance.PushAsync(new MessagePage(result.Errors.First()), true);
            }

            await PopupNavigation.Instance.RemovePageAsync(loadingPage, true);
        }

        /// <summary>
        /// Resets the root to a new LoginPage, which drops this view model's entered values and
        /// ids.
        /// </summary>
        private void Cancel(object obj)
        {
            Application.Current.MainPage = new LoginPage();
        }
    }
}
