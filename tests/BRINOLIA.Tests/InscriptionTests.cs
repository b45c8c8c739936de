/*
 * Drives the app through login, the stage 5 menu and the Varonil, Primera inscription screens,
 * then checks the alerts and messages shown, the browser page opened and the payments in the
 * server's store. Each test starts the app itself and walks the pages with helpers that wait for
 * each page or loaded list before acting. Paying always raises a confirmation alert that the test
 * answers. When a test changes the store directly, it locks the store first.
 */
using BRINOLIA.DataHelpers;
using BRINOLIA.Host;
using BRINOLIA.Models;
using BRINOLIA.ViewModels;
using BRINOLIA.Views;
using System.Globalization;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace BRINOLIA.Tests
{
    public class InscriptionTests : AppTest
    {
        /// <summary>
        /// Ids that the stored payment's user, tournament and team are compared against;
        /// WaitingTeam is also the team the refusal test edits.
        /// </summary>
        static readonly Guid Jugador2 = new Guid("00000001-0000-0000-0000-000000000002");
        static readonly Guid Stage5Primera = new Guid("00000003-0000-0000-0000-000000000005");
        static readonly Guid WaitingTeam = new Guid("00000004-0000-0000-0000-000000000006");

        /// <summary>Logs in as jugador2 and goes from the stage 5 menu to Varonil, Primera.</summary>
        void ChooseStage5Primera()
        {
            // Waiting for MenuPhase1Page confirms the login finished before the flyout is used.
            Start();
            LogIn("jugador2", "clave2");
            WaitPage<MenuPhase1Page>();
            Flyout("Quinta Etapa Circuito M3");
            Tap(WaitPage<MenuPhase5Page>(), "Inscribete!");
            Tap(WaitPage<S1InscriptionsPage>(), "Varonil");
            var categories = WaitPage<S2InscriptionsPage>();
            var model = (InscriptionsViewModel)categories.BindingContext;
            // The category list loads after the page appears, so WaitFor retries while
            // SingleOrDefault still returns null for a missing 'Primera'.
            Select(categories, WaitFor(() => model.CategoryList.SingleOrDefault(c => c.Name == "Primera"), "the categories"));
        }

        /// <summary>
        /// Returns the page reached after selecting the category, where a partner is chosen and
        /// Pagar is tapped.
        /// </summary>
        S3InscriptionsPage OpenInscription()
        {
            ChooseStage5Primera();
            return WaitPage<S3InscriptionsPage>();
        }

        /// <summary>
        /// Polls until the view model exposes its list of waiting partners, so the list has loaded
        /// before a test selects from it or pays.
        /// </summary>
        static IList<GetCoupleData> Couples(Page page) =>
            WaitFor(() => ((InscriptionsViewModel)page.BindingContext).GetCoupleData, "the partners waiting");

        /// <summary>
        /// Each tap is expected to raise the 'Confirmación?' alert within ten seconds; the caller
        /// answers it with SetResult, which decides whether the payment is requested.
        /// </summary>
        AlertArguments Pay(Page page)
        {
            Tap(page, "Pagar");
            var alert = Phone.NextAlert(TimeSpan.FromSeconds(10));
            Assert.Equal("Confirmación?", alert.Title);
            return alert;
        }

        [Fact]
        public void PayingWithAPartnerCreatesThePaymentAndOpensTheCheckout()
        {
            var page = OpenInscription();
            var partner = Couples(page).Single();
            Assert.Equal(("Hugo Ríos", "jugador9"), (partner.FullName, partner.UserName));
            Select(page, partner);

            var alert = Pay(page);
            Assert.Contains("pareja a Hugo Ríos?", alert.Message);
            // Accepting must return to the stage menu with no popup left and open the checkout
            // page in the browser.
            alert.SetResult(true);

            WaitPage<MenuPhase5Page>();
            Assert.Empty(Phone.Popups);
            var payment = Server.Store.Payments.Single();
            // 950 matches the stage's '950 MXN' price, and EquipId is the selected partner's team.
            Assert.Equal((Jugador2, Stage5Primera, 950m, WaitingTeam), (payment.UserId, payment.TournamentId, payment.Amount, payment.EquipId));
            // The checkout address is the API url with 'api/' removed, then 'checkout/' and the
            // new payment's id.
            Assert.Equal($"{Server.ApiUrl.Replace("api/", "")}checkout/{payment.Id}", Browser.Opened.Last());
        }

        [Fact]
        public void PayingWithoutAPartnerAsksFirstAndNoCreatesNothing()
        {
            var page = OpenInscription();
            // Only waits for the list and selects no one, so the alert asks about paying without a
            // partner.
            Couples(page);

            var alert = Pay(page);
            Assert.Contains("sin seleccionar una pareja", alert.Message);
            alert.SetResult(false);
            // Waiting for the popups to clear lets the loader finish before checking that nothing
            // changed.
            WaitFor(() => !Phone.Popups.Any(), "the loader to go");
            Assert.Same(page, Phone.CurrentPage);
            Assert.Empty(Server.Store.Payments);

            // A second, accepted confirmation creates the payment with Guid.Empty as its team.
            Pay(page).SetResult(true);
            WaitPage<MenuPhase5Page>();
            Assert.Equal(Guid.Empty, Server.Store.Payments.Single().EquipId);
        }

        [Fact]
        public async Task AnAmountWithCentsReachesTheServerUnderACommaCulture()
        {
            Start();
            LogIn("jugador2", "clave2");
            WaitPage<MenuPhase1Page>();
            var culture = CultureInfo.CurrentCulture;
            // es-ES writes 950.5 as '950,5', so this checks that the amount still arrives as
            // 950.5.
            CultureInfo.CurrentCulture = new CultureInfo("es-ES");
            try
            {
                Assert.True((await new ProxyWebApi().CreatePaymentV2(950.5m, Stage5Primera, Jugador2, Guid.Empty)).Success);
            }
            finally
            {
                // Restored in finally so a failed call cannot leave the comma culture set for
                // later tests.
                CultureInfo.CurrentCulture = culture;
            }
            Assert.Equal(950.5m, Server.Store.Payments.Single().Amount);
        }

        [Fact]
        public void APaidInscriptionShowsItsDateAndGoesBack()
        {
            // The paid payment is written to the store before the app starts, so selecting the
            // category finds the inscription already paid.
            lock (Server.Store)
            {
                var payment = Server.Store.CreatePayment(Jugador2, Stage5Primera, 950, Guid.Empty);
                Server.Store.MarkPaid(payment.Id, new DateTime(2026, 11, 20, 10, 30, 0));
            }
            ChooseStage5Primera();

            // Instead of the inscription page, a paid inscription shows the payment date in a
            // message and then returns to the stage menu.
            Assert.StartsWith("El pago de la inscripción ya se realizó en la siguiente fecha: ", WaitMessage());
            Assert.Contains("2026", WaitMessage());
            WaitPage<MenuPhase5Page>();
        }

        [Fact]
        public void ARefusedPaymentIsShownAsAMessage()
        {
            var page = OpenInscription();
            Select(page, Couples(page).Single());
            // Giving the waiting team a second player after it was listed makes the server refuse
            // the payment; the app must show that text, stay on the page and store nothing.
            lock (Server.Store)
                Server.Store.Equips.Single(e => e.Id == WaitingTeam).Player2 = Jugador1;

            Pay(page).SetResult(true);

            Assert.Equal("La pareja seleccionada ya no está disponible.", WaitMessage());
            Assert.Same(page, Phone.CurrentPage);
            Assert.Empty(Server.Store.Payments);
        }

        [Fact]
        public void AFreeUserLogsInFromTheStageMenuAndLandsOnItsInscription()
        {
            Start();
            Tap(WaitPage<LoginPage>(), "Resultados Generales");
            WaitPage<MenuPhase1Page>();
            Flyout("Quinta Etapa Liga Delta");
            // Without a session, Inscribete! leads to login; afterwards the app must be inside the
            // shell on the first inscription page of this stage.
            Tap(WaitPage<MenuPhase2FreePage>(), "Inscribete!");

            LogIn("jugador2", "clave2");

            var page = WaitPage<S1InscriptionsPage>();
            Assert.IsType<AppShell>(Application.Current.MainPage);
            var model = (InscriptionsViewModel)page.BindingContext;
            Assert.Equal(("Etapa5_1.png", "5ta Etapa", "Golden Point - Scorpion", "M4000", "950 MXN", "04 - 08 Diciembre"),
                (model.Image, model.Phase, model.Subphase, model.Points, model.Price, model.Date));
        }
    }
}
