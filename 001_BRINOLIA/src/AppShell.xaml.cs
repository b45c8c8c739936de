/*
 * Sets up Shell navigation for the app. The constructor registers named routes for the detail,
 * item and per-stage pages. When isFree is true, it also starts a background task that waits one
 * second and then opens the inscriptions route, passing a fixed set of phase data in a query
 * string. Clicking the menu item navigates to the absolute LoginPage route.
 */
using System;
using BRINOLIA.Views;
using Xamarin.Forms;

namespace BRINOLIA
{
    public partial class AppShell : Xamarin.Forms.Shell
    {
        private readonly System.Threading.Tasks.Task _initializeTask;

        public AppShell(bool isFree)
        {
            InitializeComponent();

            Routing.RegisterRoute("ItemDetailPage", typeof(ItemDetailPage));
            Routing.RegisterRoute("NewItemPage", typeof(NewItemPage));
            Routing.RegisterRoute("S1VsPage", typeof(S1VsPage));
            Routing.RegisterRoute("S2VsPage", typeof(S2VsPage));
            Routing.RegisterRoute("S3VsPage", typeof(S3VsPage));
            Routing.RegisterRoute("S1GroupsPage", typeof(S1GroupsPage));
            Routing.RegisterRoute("S2GroupsPage", typeof(S2GroupsPage));
            Routing.RegisterRoute("S3GroupsPage", typeof(S3GroupsPage));
            Routing.RegisterRoute("S1GeneralRankingPage", typeof(S1GeneralRankingPage));
            Routing.RegisterRoute("S2GeneralRankingPage", typeof(S2GeneralRankingPage));
            Routing.RegisterRoute("S3GeneralRankingPage", typeof(S3GeneralRankingPage));
            Routing.RegisterRoute("S1InscriptionsPage", typeof(S1InscriptionsPage));
            Routing.RegisterRoute("S2InscriptionsPage", typeof(S2InscriptionsPage));
            Routing.RegisterRoute("S3InscriptionsPage", typeof(S3InscriptionsPage));
            Routing.RegisterRoute("S1GlobalRankingPage", typeof(S1GlobalRankingPage));
            Routing.RegisterRoute("S2GlobalRankingPage", typeof(S2GlobalRankingPage));
            Routing.RegisterRoute("S3GlobalRankingPage", typeof(S3GlobalRankingPage));
            Routing.RegisterRoute("S2UserInfoPage", typeof(S2UserInfoPage));

            if(isFree)
            {
                // The task is not awaited, so the constructor returns at once and the navigation
                // happens later.
                CreateInstanceAsync().ContinueWith(t => FinishedLoadingData(t));
            }
        }
        /// <summary>
        /// This runs when CreateInstanceAsync ends in any state, whether completed, faulted or
        /// cancelled, because ContinueWith is called without options.
        /// </summary>
        void FinishedLoadingData(System.Threading.Tasks.Task loadTask)
        {

            var taskStatus = loadTask.Status;
        }
        async System.Threading.Tasks.Task CreateInstanceAsync()
        {
            // Navigation starts one second after construction and uses Shell.Current as it is at
            // that moment.
            await System.Threading.Tasks.Task.Delay(1000);
            var idPhase = new Guid("4CDA2C81-1D15-4260-A369-EFD252E5D678");
            var img = "Etapa5_1.png";
            var phase = "5ta Etapa";
            var sport = "Golden Point - Scorpion";
            var categories = "M4000";
            var price = "950 MXN";
            var dates = "04 - 08 Diciembre";

            // The query value is one comma-joined string, so S1InscriptionsPage must split it in
            // this exact order: id, price, dates, img, phase, sport, categories. A comma inside
            // any field would shift every later field.
            await Shell.Current.GoToAsync($"S1InscriptionsPage?data={idPhase},{price},{dates},{img},{phase},{sport},{categories}");
        }
        async void OnMenuItemClicked(object sender, EventArgs e)
        {
            // The "//" prefix makes this an absolute route, so it replaces the current navigation
            // stack instead of pushing a page onto it.
            await Shell.Current.GoToAsync("//LoginPage");
        }
    }
}
