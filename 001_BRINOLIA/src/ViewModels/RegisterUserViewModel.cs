/*
 * Drives two sign-up screens. The parameterless constructor sets up account entry: each field
 * setter raises a change notification and asks RegisterCommand to recheck RegisterAllowed. The
 * Guid constructor sets up phone checking for an existing user id. UserRegister sends the entered
 * data to ProxyWebApi.RegisterUser and, on success, replaces the main page with a phone
 * verification page built from the returned value. SendCode and PhoneVerification call the web API
 * with the stored _userId, wrap each call in a loading popup and report results through message
 * popups. A successful verification returns to the login page, as Cancel does.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace BRINOLIA.ViewModels
{
    public class RegisterUserViewModel : BaseViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Sets up account entry. RegisterCommand must exist before IsVaronil is assigned, because
        /// the IsVaronil setter calls RegisterCommand.ChangeCanExecute.
        /// </summary>
        public RegisterUserViewModel()
        {
            RegisterCommand = new Command(UserRegister, RegisterAllowed);
            PhoneVerificationCommand = new Command(PhoneVerification, VerificationAllowed);
            CancelCommand = new Command(Cancel);
            IsVaronil = true;
        }

        /// <summary>
        /// Sets up the phone step for a user that already exists. The id is kept in _userId and
        /// sent with every SendCode and PhoneVerification call. Only the phone, send-code and
        /// cancel commands are created here.
        /// </summary>
        public RegisterUserViewModel(Guid userId)
        {
            _userId = userId;
            PhoneVerificationCommand = new Command(PhoneVerification, VerificationAllowed);
            SendCodeCommand = new Command(SendCode);
            CancelCommand = new Command(Cancel);
        }

        private string _userName;
        public string UserName
        {
            get => _userName;
            set
            {
                _userName = value;
                OnPropertyChanged(nameof(UserName));
                // Re-runs RegisterAllowed so a bound button enables or disables as soon as the
                // text changes; the other account fields repeat this pattern.
                RegisterCommand.ChangeCanExecute();
            }
        }

        private string _name;
        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
                RegisterCommand.ChangeCanExecute();
            }
        }

        private string _lastName;
        public string LastName
        {
            get => _lastName;
            set
            {
                _lastName = value;
                OnPropertyChanged(nameof(LastName));
                RegisterCommand.ChangeCanExecute();
            }
        }

        private string _email;
        public string Email
        {
            get => _email;
            set
            {
                _email = value;
                OnPropertyChanged(nameof(Email));
                RegisterCommand.ChangeCanExecute();
            }
        }

        private string _password1;
        public string Password1
        {
            get => _password1;
            set
            {
                _password1 = value;
                OnPropertyChanged(nameof(Password1));
                RegisterCommand.ChangeCanExecute();
            }
        }

        private string _password2;
        public string Password2
        {
            get => _password2;
            set
            {
                _password2 = value;
                OnPropertyChanged(nameof(Password2));
                RegisterCommand.ChangeCanExecute();
            }
        }

        private string _cellPhone;
        public string CellPhone
        {
            get => _cellPhone;
            set
            {
                _cellPhone = value;
                OnPropertyChanged(nameof(CellPhone));
                PhoneVerificationCommand.ChangeCanExecute();
            }
        }

        private string _verificationCode;
        public string VerificationCode
        {
            get => _verificationCode;
            set
            {
                _verificationCode = value;
                OnPropertyChanged(nameof(VerificationCode));
                PhoneVerificationCommand.ChangeCanExecute();
            }
        }

        private string _instagramUser;
        public string InstagramUser
        {
            get => _instagramUser;
            set
            {
                _instagramUser = value;
                OnPropertyChanged(nameof(InstagramUser));
            }
        }

        /// <summary>
        /// Gate for RegisterCommand: true only when Name, LastName, Email and both password fields
        /// each hold a non-whitespace character. UserName, CellPhone and InstagramUser are not
        /// checked. Whether the two passwords match is checked later, in UserRegister. The
        /// parameter is ignored.
        /// </summary>
        public bool RegisterAllowed(object obj)
        {
            return !string.IsNullOrWhiteSpace(Name)
                && !string.IsNullOrWhiteSpace(LastName)
                && !string.IsNullOrWhiteSpace(Email)
                && !string.IsNullOrWhiteSpace(Password1)
                && !string.IsNullOrWhiteSpace(Password2);
        }

        /// <summary>
        /// Gate for PhoneVerificationCommand: a null, empty or whitespace-only code keeps the
        /// command disabled.
        /// </summary>
        public bool VerificationAllowed(object obj)
        {
            return !string.IsNullOrWhiteSpace(VerificationCode);
        }

        private Models.User _user;
        private Guid _userId;

        private bool _isVaronil;
        /// <summary>
        /// Also selects the genre id sent on registration (see UserRegister). The account-entry
        /// constructor sets it to true, so that option starts chosen.
        /// </summary>
        public bool IsVaronil
        {
            get => _isVaronil;
            set
            {
                _isVaronil = value;
                OnPropertyChanged(nameof(IsVaronil));
                RegisterCommand.ChangeCanExecute();
            }
        }

        private bool _isFemenil;
        public bool IsFemenil
        {
            get => _isFemenil;
            set
            {
                _isFemenil = value;
                OnPropertyChanged(nameof(IsFemenil));
                RegisterCommand.ChangeCanExecute();
            }
        }

        public Command RegisterCommand { get; }
        public Command SendCodeCommand { get; }
        public Command PhoneVerificationCommand { get; }
        public Command CancelCommand { get; }

        /// <summary>
        /// Runs when RegisterCommand fires. A password mismatch stops here with a message, before
        /// any network call. Otherwise a loader popup is shown, the DTO is sent and the loader is
        /// removed. Then either the app switches to PhoneVerificationPage with result.Value, or the
        /// first error text is shown.
        /// </summary>
        private async void UserRegister(object obj)
        {
            if (Password1 != Password2)
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new Views.MessagePage("Las contraseñas no coinciden."));
                return;
            }

            Views.CustomLoaderPage loadingPage = new Views.CustomLoaderPage();
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(loadingPage);

            DataHelpers.ProxyWebApi webApi = new DataHelpers.ProxyWebApi();
            // An empty CellPhone is replaced by a fixed ten-digit string, and MaternalLastName is
            // always sent empty. GenreId is one of two fixed GUIDs chosen only by IsVaronil: true
            // sends the first, false the second.
            var result = await webApi.RegisterUser(new DataHelpers.UserDTO
            {
                UserName = this.UserName,
                MaternalLastName = string.Empty,
                LastName = this.LastName,
                Name = this.Name,
                Email = this.Email,
                Password = this.Password1,
                CellPhone = string.IsNullOrWhiteSpace(CellPhone) ? "5555555555" : CellPhone,
                GenreId = IsVaronil ? new Guid("60C34C1C-7DA2-49A1-9DAB-6FE3DFB782BD") : new Guid("91233E98-9E44-468D-9339-11B3AF3A27DE"),
                InstagramUser = InstagramUser
            });
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(loadingPage);

            if (result.Success)
            {
                // Replacing MainPage drops the registration screen entirely; the returned value is
                // handed to the new page.
                Application.Current.MainPage = new Views.PhoneVerificationPage(result.Value);
            }
            else
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new Views.MessagePage(result.Errors.First()));
            }
        }

        /// <summary>
        /// Asks the server to send a code to CellPhone for _userId. The result message is pushed
        /// while the loader is still shown, and the loader is removed afterwards, so the message is
        /// left on top.
        /// </summary>
        private async void SendCode(object obj)
        {
            Views.CustomLoaderPage loadingPage = new Views.CustomLoaderPage();
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(loadingPage);

            DataHelpers.ProxyWebApi webApi = new DataHelpers.ProxyWebApi();
            var result = await webApi.SendCode(_userId, CellPhone);

            if (result.Success)
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new Views.MessagePage("Código enviado satisfactoriamente."));
            }
            else
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new Views.MessagePage(result.Errors.First()));
            }
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(loadingPage);
        }

        /// <summary>
        /// Checks VerificationCode against the server for _userId. On success a confirmation popup
        /// is pushed and MainPage becomes the login page, and only then is the loader removed. On
        /// failure the first error text is shown and the user stays on this screen to retry.
        /// </summary>
        private async void PhoneVerification(object obj)
        {
            Views.CustomLoaderPage loadingPage = new Views.CustomLoaderPage();
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(loadingPage);

            DataHelpers.ProxyWebApi webApi = new DataHelpers.ProxyWebApi();
            var result = await webApi.CellPhoneVerification(_userId, VerificationCode);

            if (result.Success)
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new Views.MessagePage("Usuario validado satisfactoriamente."));
                Application.Current.MainPage = new Views.LoginPage();
            }
            else
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new Views.MessagePage(result.Errors.First()));
            }

            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(loadingPage);
        }

        /// <summary>
        /// Leaves without sending anything by putting a new login page in place of the current main
        /// page.
        /// </summary>
        private void Cancel(object obj)
        {
            Application.Current.MainPage = new Views.LoginPage();
        }
    }
}
