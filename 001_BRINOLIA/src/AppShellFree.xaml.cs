/*
 * Sets up the app's Xamarin.Forms Shell. The constructor builds the shell from its XAML part, then
 * registers named routes for the detail, item-creation, S1–S3 and login pages so they can be
 * reached through Shell navigation. A menu-item handler sends the user to the login page.
 */
using System;
using BRINOLIA.Views;
using Xamarin.Forms;

namespace BRINOLIA
{
    public partial class AppShellFree : Xamarin.Forms.Shell
    {
        public AppShellFree()
        {
            InitializeComponent();

            // Each route name comes from nameof, so a GoToAsync string must match the page's class
            // name exactly, for example "ItemDetailPage".
            Routing.RegisterRoute(nameof(ItemDetailPage), typeof(ItemDetailPage));
            Routing.RegisterRoute(nameof(NewItemPage), typeof(NewItemPage));

            Routing.RegisterRoute(nameof(S1VsPage), typeof(S1VsPage));
            Routing.RegisterRoute(nameof(S2VsPage), typeof(S2VsPage));
            Routing.RegisterRoute(nameof(S3VsPage), typeof(S3VsPage));

            Routing.RegisterRoute(nameof(S1GroupsPage), typeof(S1GroupsPage));
            Routing.RegisterRoute(nameof(S2GroupsPage), typeof(S2GroupsPage));
            Routing.RegisterRoute(nameof(S3GroupsPage), typeof(S3GroupsPage));

            Routing.RegisterRoute(nameof(S1GeneralRankingPage), typeof(S1GeneralRankingPage));
            Routing.RegisterRoute(nameof(S2GeneralRankingPage), typeof(S2GeneralRankingPage));
            Routing.RegisterRoute(nameof(S3GeneralRankingPage), typeof(S3GeneralRankingPage));

            Routing.RegisterRoute(nameof(S2UserInfoPage), typeof(S2UserInfoPage));

            Routing.RegisterRoute(nameof(S1GlobalRankingPage), typeof(S1GlobalRankingPage));
            Routing.RegisterRoute(nameof(S2GlobalRankingPage), typeof(S2GlobalRankingPage));
            Routing.RegisterRoute(nameof(S3GlobalRankingPage), typeof(S3GlobalRankingPage));

            Routing.RegisterRoute(nameof(LoginPage), typeof(LoginPage));
        }

        async void OnMenuItemClicked(object sender, EventArgs e)
        {
            // The leading "//" makes this an absolute route, so it resets the navigation stack to
            // LoginPage instead of pushing a page onto it.
            await Shell.Current.GoToAsync("//LoginPage");
        }
    }
}
