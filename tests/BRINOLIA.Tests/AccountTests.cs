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
            // The push registration count is taken before Start, so the last wait passes only on a
            // registration made during this opening.
            var registrations = Phone.PushRegistrations;

            Start();

            var login = WaitPage<LoginPage>();
            var entries = All<Entry>(login).ToList();
            Assert.Equal("jugador1", entries[0].Text);
            // The user name is checked at once, but the password is waited for; the next two lines
            // then require that it now sits in SecureStorage and is gone from Preferences.
            WaitFor(() => entries[1].Text == "clave1", "the stored password");
            Assert.Equal("clave1", await SecureStorage.GetAsync("Password"));
            Assert.False(Preferences.ContainsKey("Password"));
            WaitFor(() => Phone.PushRegistrations > registrations, "the push registration", 5);
        }
    
        [Fact]
        public async Task LogInStoresTheSessionAndOpensTheStageMenus()
        {
            Start();
            // Store.LogIn refuses an account that is not verified, so this seeded account must be
            // marked as verified for the menus to open.
            LogIn("jugador1", "clave1");

            WaitPage<MenuPhase1Page>();
            Assert.IsType<AppShell>(Application.Current.MainPage);
            Assert.Equal("jugador1", Preferences.Get("UserName", null));
            Assert.Equal(Jugador1.ToString(), Preferences.Get("UserId", null));
            // LogIn makes a new token on every call, so only its presence is checked, not its
            // value.
            Assert.False(string.IsNullOrEmpty(Preferences.Get("Token", null)));
            Assert.Equal("clave1", await SecureStorage.GetAsync("Password"));
        }

        [Fact]
        public void AWrongPasswordShowsTheServersErrorAndStaysOnLogIn()
        {
            Start();
            LogIn("jugador1", "otra");

            // Store.LogIn gives one message for an unknown user and for a wrong password alike.
            Assert.Equal("Usuario o contraseña incorrectos.", WaitMessage());
            Assert.IsType<LoginPage>(Application.Current.MainPage);
            CloseMessage();
            // After the message is closed, no popup may remain: the failed log-in must not leave
            // any other dialog open.
            Assert.Empty(Phone.Popups);
        }

        [Fact]
        public void BrowsingWithoutAnAccountOpensTheFreeShell()
        {
            Start();
            Tap(WaitPage<LoginPage>(), "Resultados Generales");

            WaitPage<MenuPhase1Page>();
            // The guest path is told apart from a log-in by the shell type, AppShellFree rather
            // than AppShell.
            Assert.IsType<AppShellFree>(Application.Current.MainPage);
        }

        [Fact]
        public void LogoutAndInicioGoBackToTheLogInTab()
        {
            Start();
            LogIn("jugador1", "clave1");
            WaitPage<MenuPhase1Page>();
            Flyout("Logout");
            WaitPage<LoginPage>();

            // After logging out, the guest path is taken. Inicio must then lead back to the log-in
            // page while the free shell stays in place.
            Tap(Phone.CurrentPage, "Resultados Generales");
            WaitPage<MenuPhase1Page>();
            Flyout("Inicio");
            WaitPage<LoginPage>();
            Assert.IsType<AppShellFree>(Application.Current.MainPage);
        }

        [Fact]
        public void TheInstagramLabelOpensTheProfileOnThePhone()
        {
            Start();
            var label = All<Label>(WaitPage<LoginPage>()).Single(l => l.Text == "@sample.racing.club");
            ((TapGestureRecognizer)label.GestureRecognizers.Single()).SendTapped(label);

            Assert.Equal("instagram://user?username=sample.racing.club", Phone.OpenedUris.Last().OriginalString);
        }
    
        [Fact]
        public void RegisteringNeedsTheFormAndLeadsToThePhoneCheckOfTheNewUser()
        {
            Start();
            Tap(WaitPage<LoginPage>(), "Registrar Usuario");
            var form = WaitPage<RegisterUserPage>();
            var register = ButtonOf(form, "Registrar");
            Fill(form, "nuevo", "nuevo@example.com", "Nora", "Nava", "secreta");
            // Five filled fields are not enough: the button stays off while the password
            // confirmation is empty.
            Assert.False(register.IsEnabled);
            // The null arguments leave the first five entries as they are, so only the
            // confirmation changes; that is how the next fills work too.
            Fill(form, null, null, null, null, null, "secreto");
            Assert.True(register.IsEnabled);
            Tap(form, "Registrar");
            Assert.Equal("Las contraseñas no coinciden.", WaitMessage());
            // The mismatch is caught on the page, and the server must not have received the
            // registration.
            Assert.DoesNotContain(Server.Store.Users, u => u.UserName == "nuevo");
            CloseMessage();
            Fill(form, null, null, null, null, null, "secreta");
            All<RadioButton>(form).Single(r => (string)r.Content == "Femenino").IsChecked = true;

            Tap(form, "Registrar");

            WaitPage<PhoneVerificationPage>();
            var user = Server.Store.Users.Single(u => u.UserName == "nuevo");
            Assert.Equal(Femenil, user.GenreId);
            // Store.Register always clears Verified, so the new account cannot log in until its
            // phone check is done.
            Assert.False(user.Verified);
        }

        [Fact]
        public void RegisteringATakenUserNameShowsTheErrorAndKeepsTheForm()
        {
            Start();
            Tap(WaitPage<LoginPage>(), "Registrar Usuario");
            var form = WaitPage<RegisterUserPage>();
            Fill(form, "jugador1", "otro@example.com", "Otro", "Más", "x", "x");
            Tap(form, "Registrar");

            Assert.Equal("El nombre de usuario ya está registrado.", WaitMessage());
            Assert.Same(form, Application.Current.MainPage);
            CloseMessage();
            Tap(form, "Cancelar");
            WaitPage<LoginPage>();
        }

        [Fact]
        public void ThePhoneCheckValidatesTheCodeTheServerSent()
        {
            Start();
            Tap(WaitPage<LoginPage>(), "Registrar Usuario");
            var form = WaitPage<RegisterUserPage>();
            Fill(form, "nuevo", "nuevo@example.com", "Nora", "Nava", "secreta", "secreta");
            Tap(form, "Registrar");
            var check = WaitPage<PhoneVerificationPage>();

            Fill(check, "5512345678");
            Tap(check, "Enviar Código");
            Assert.Equal("Código enviado satisfactoriamente.", WaitMessage());
            CloseMessage();
            // The last entry of Store.Sms is the code that SendCode has just issued for this
            // phone.
            var (phone, code) = Server.Store.Sms.Last();
            Assert.Equal("5512345678", phone);

            // NewCode draws from 100000 to 999999, so "000000" is always a wrong code here; the
            // other branch only guards the comparison.
            Fill(check, null, code == "000000" ? "111111" : "000000");
            Tap(check, "Validar Código");
            Assert.Equal("El código de verificación es incorrecto.", WaitMessage());
            CloseMessage();

            Fill(check, null, code);
            Tap(check, "Validar Código");
            Assert.Equal("Usuario validado satisfactoriamente.", WaitMessage());
            // VerifyPhone sets Verified, which is why the log-in with the new account below
            // reaches the menus.
            WaitPage<LoginPage>();
            CloseMessage();
            LogIn("nuevo", "secreta");
            WaitPage<MenuPhase1Page>();
        }

        [Fact]
        public void APasswordResetReplacesThePasswordOnTheServer()
        {
            Start();
            Tap(WaitPage<LoginPage>(), "Restablecimiento de Contraseña");
            var reset = WaitPage<S1RecoveryPasswordPage>();
            var validate = ButtonOf(reset, "Validar Código");

            // The user name exists but the e-mail belongs to no account, so StartReset refuses the
            // pair.
            Fill(reset, "jugador2", "otro@example.com");
            Tap(reset, "Verificar Datos de Usuario");
            Assert.Equal("El usuario y el correo electrónico no corresponden a ninguna cuenta.", WaitMessage());
            CloseMessage();
            // The code step stays locked until the user's data have been verified.
            Assert.False(validate.IsEnabled);

            Fill(reset, null, "jugador2@example.com");
            Tap(reset, "Verificar Datos de Usuario");
            WaitMessage();
            CloseMessage();
            Assert.True(validate.IsEnabled);
            // StartReset sends its code to the cell phone stored for the user, and that code is
            // the last SMS.
            Fill(reset, null, null, Server.Store.Sms.Last().Code);
            Tap(reset, "Validar Código");

            var change = WaitPage<ChangePasswordPage>();
            Fill(change, "nueva1", "nueva2");
            Tap(change, "Actualizar");
            Assert.Equal("Las contraseñas no coinciden.", WaitMessage());
            CloseMessage();
            Fill(change, null, "nueva1");
            Tap(change, "Actualizar");
            Assert.Equal("Su contraseña ha sido actualizada satisfactoriamente.", WaitMessage());
            WaitPage<LoginPage>();
            CloseMessage();

            // ChangePassword has replaced clave2, so the old password now fails like a wrong one.
            LogIn("jugador2", "clave2");
            Assert.Equal("Usuario o contraseña incorrectos.", WaitMessage());
            CloseMessage();
            LogIn("jugador2", "nueva1");
            WaitPage<MenuPhase1Page>();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void DeletingTheAccountAsksFirstAndThenRemovesTheUser(bool confirm)
        {
            Start();
            LogIn("jugador3", "clave3");
            WaitPage<MenuPhase1Page>();
            Flyout("Opciones");
            Tap(WaitPage<DeleteUserPage>(), "Eliminar Usuario");

            // The confirmation alert is awaited for up to ten seconds and then answered as if it
            // had been tapped; the test runs with both answers.
            var alert = Phone.NextAlert(TimeSpan.FromSeconds(10));
            Assert.Equal("Eliminación?", alert.Title);
            alert.SetResult(confirm);

            if (!confirm)
            {
                // Declining shows no message, stays on the delete page and leaves the account on
                // the server.
                Assert.Empty(Phone.Popups);
                Assert.IsType<DeleteUserPage>(Phone.CurrentPage);
                Assert.Contains(Server.Store.Users, u => u.UserName == "jugador3");
                return;
            }
            Assert.Equal("Usuario eliminado satisfactoriamente.", WaitMessage());
            WaitPage<LoginPage>();
            CloseMessage();
            Assert.DoesNotContain(Server.Store.Users, u => u.UserName == "jugador3");
            LogIn("jugador3", "clave3");
            // DeleteUser removes the user and all of its tokens, so its old password is now
            // refused like an unknown user.
            Assert.Equal("Usuario o contraseña incorrectos.", WaitMessage());
        }
    }
}
