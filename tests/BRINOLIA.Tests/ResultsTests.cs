/*
 * Checks that each stage menu passes its stage details to the group, knockout and ranking pages,
 * and that those pages show the results held in the server's store. Tests log in or enter as a
 * free user and open a menu through the flyout. They then tap a genre and select a category,
 * waiting at each step for the page or loaded list. Stages holds the expected data, one row per
 * flyout entry, and AssertStage compares a page's first image and its label texts against a row.
 * One test edits a match in the locked store, then triggers a refresh to see the change.
 */
using BRINOLIA.Host;
using BRINOLIA.Models;
using BRINOLIA.ViewModels;
using BRINOLIA.Views;
using Xamarin.Forms;
using Xunit;

namespace BRINOLIA.Tests
{
    public class ResultsTests : AppTest
    {
        /// <summary>
        /// Each row holds the flyout title, image file, stage name, venue, points category, price
        /// and dates; stage N of OpenStage is row N-1. 'Master Final ' keeps its trailing space
        /// because label texts are matched exactly.
        /// </summary>
        static readonly string[][] Stages =
        {
            new[] { "Primera Etapa Circuito M3", "Etapa1_1.png", "1ra Etapa", "Sportika", "M3000", "950 MXN", "8 - 11 Febrero" },
            new[] { "Segunda Etapa Circuito M3", "Etapa2.png", "2da Etapa", "Breakpoint", "M3000", "950 MXN", "11 - 14 Abril" },
            new[] { "Tercera Etapa Circuito M3", "Etapa3_2.png", "3ra Etapa", "Pádel Company", "M4000", "950 MXN", "6 - 9 Junio" },
            new[] { "Cuarta Etapa Circuito M3", "Etapa1_1.png", "4ta Etapa", "Sportika", "M3000", "950 MXN", "5 - 8 Septiembre" },
            new[] { "Quinta Etapa Circuito M3", "Etapa5_1.png", "5ta Etapa", "Golden Point - Scorpion", "M4000", "950 MXN", "04 - 08 Diciembre" },
            new[] { "Master Final Golden Point", "Etapa6.png", "Master Final ", "Golden Point", "N/A", "950 MXN", "27 Noviembre - 01 Diciembre" },
        };

        /// <summary>The page shows the stage's image, name, venue, category, price and dates.</summary>
        static void AssertStage(Page page, string[] stage)
        {
            // Only the first image is checked, so the stage image must come before any other image
            // in the page.
            Assert.Equal(stage[1], ((FileImageSource)All<Image>(page).First().Source).File);
            var texts = All<Label>(page).Select(l => l.Text).ToList();
            // Each remaining text must appear among the labels; order and position are not
            // checked.
            foreach (var text in stage.Skip(2))
                Assert.Contains(text, texts);
        }

        static void StartLoggedIn()
        {
            Start();
            LogIn("jugador1", "clave1");
            WaitPage<MenuPhase1Page>();
        }

        void OpenStage(int stage, string button)
        {
            StartLoggedIn();
            Flyout(Stages[stage - 1][0]);
            // Stage menus are different page types, so the wait is on a MainPhaseMenuViewModel
            // binding context rather than a page type.
            WaitFor(() => Phone.CurrentPage.BindingContext is MainPhaseMenuViewModel, "the stage menu");
            Tap(Phone.CurrentPage, button);
        }

        static TPage Genre<TPage>(string genre) where TPage : Page
        {
            Tap(Phone.CurrentPage, genre);
            return WaitPage<TPage>();
        }

        static TPage Category<TPage>(string name) where TPage : Page
        {
            var page = Phone.CurrentPage;
            // dynamic lets one helper read CategoryList from any category view model; the lambda
            // yields null until the list has items, so WaitFor keeps polling.
            var categories = WaitFor(() => ((dynamic)page.BindingContext).CategoryList is IList<Category> list && list.Count > 0 ? list : null, "the categories");
            Select(page, categories.Single(c => c.Name == name));
            return WaitPage<TPage>();
        }

        [Fact]
        public void EveryStageMenuCarriesItsStageToGroupsMatchesAndRanking()
        {
            StartLoggedIn();
            // Maps button text to the page type it should open.
            var pages = new Dictionary<string, Type>
            {
                ["Resultados de Grupos"] = typeof(S1GroupsPage),
                ["Resultados de Eliminatorias"] = typeof(S1VsPage),
            };
            foreach (var stage in Stages)
            {
                Flyout(stage[0]);
                var menu = WaitFor(() => Phone.CurrentPage.BindingContext is MainPhaseMenuViewModel ? Phone.CurrentPage : null, stage[0]);
                // The ranking button names its stage, so a key is added per stage; Single requires
                // exactly one ranking button per menu. Earlier stages' keys stay in the
                // dictionary, but the filter on the next line skips keys with no button on this
                // menu.
                pages[All<Button>(menu).Single(b => b.Text.StartsWith("Ranking")).Text] = typeof(S1GeneralRankingPage);
                foreach (var (button, type) in pages.Where(p => All<Button>(menu).Any(b => b.Text == p.Key)))
                {
                    Tap(menu, button);
                    var page = WaitFor(() => type.IsInstanceOfType(Phone.CurrentPage) ? Phone.CurrentPage : null, type.Name);
                    AssertStage(page, stage);
                    // Popping and waiting for the same menu instance ensures the next button is
                    // tapped on the menu, not on the results page.
                    Shell.Navigation.PopAsync().Wait();
                    WaitFor(() => Phone.CurrentPage == menu, "the stage menu again");
                }
            }
        }

        [Fact]
        public void TheFreeStageMenusCarryTheirStageToo()
        {
            Start();
            Tap(WaitPage<LoginPage>(), "Resultados Generales");
            WaitPage<MenuPhase1Page>();
            Flyout("Quinta Etapa Liga Delta");
            Tap(WaitPage<MenuPhase2FreePage>(), "Resultados de Grupos");

            // Row 4 is the fifth stage, whose details the free menu must carry too.
            AssertStage(WaitPage<S1GroupsPage>(), Stages[4]);
        }

        [Fact]
        public void GroupsShowEachGroupsMatchesAndReloadOnPull()
        {
            OpenStage(1, "Resultados de Grupos");
            Genre<S2GroupsPage>("Varonil");
            var page = Category<S3GroupsPage>("Primera");
            var model = (GroupsViewModel)page.BindingContext;
            var groups = WaitFor(() => model.GroupsList?.Count > 0 ? model.GroupsList : null, "the groups");

            AssertStage(page, Stages[0]);
            Assert.Equal("Varonil, Primera", model.SubTitle);
            Assert.Equal(new[] { "Grupo A", "Grupo B" }, groups.Select(g => g.Name));
            // Group A holds matches 1 to 3 and group B only match 1.
            Assert.Equal(new[] { "1", "2", "3" }, groups[0].Select(m => m.Match));
            Assert.Equal(new[] { "1" }, groups[1].Select(m => m.Match));
            var (won, lost, unplayed) = (groups[0][0], groups[0][1], groups[0][2]);
            // The winning side is Green and the losing side Black: 6-3 colours side 1, 4-6 colours
            // side 2. An unplayed match shows '-' for both scores, with both sides Black.
            Assert.Equal(("6", "3", "Green", "Black"), (won.Games1, won.Games2, won.BackgroundColor1, won.BackgroundColor2));
            Assert.Equal(("4", "6", "Black", "Green"), (lost.Games1, lost.Games2, lost.BackgroundColor1, lost.BackgroundColor2));
            Assert.Equal(("-", "-", "Black", "Black"), (unplayed.Games1, unplayed.Games2, unplayed.BackgroundColor1, unplayed.BackgroundColor2));
            Assert.Equal("Pedro López / Jorge Díaz", unplayed.Player1);

            lock (Server.Store)
            {
                // Scores the first unplayed group A match 2-6 under the store lock, so after the
                // reload it should read as a loss for side 1.
                var match = Server.Store.Matches.First(m => m.Round == "Grupo A" && m.Games1 == null);
                (match.Games1, match.Games2) = (2, 6);
            }
            // Setting IsRefreshing stands for the pull gesture; the wait needs a new list instance
            // and refreshing turned off, so the old list cannot satisfy it.
            All<RefreshView>(page).Single().IsRefreshing = true;
            WaitFor(() => model.GroupsList != groups && !model.IsRefreshing, "the reload");
            var replayed = model.GroupsList[0][2];
            Assert.Equal(("2", "6", "Black", "Green"), (replayed.Games1, replayed.Games2, replayed.BackgroundColor1, replayed.BackgroundColor2));
        }

        [Fact]
        public void MatchesShowTheKnockoutRounds()
        {
            OpenStage(1, "Resultados de Eliminatorias");
            Genre<S2VsPage>("Varonil");
            var page = Category<S3VsPage>("Primera");
            var model = (VsViewModel)page.BindingContext;
            var rounds = WaitFor(() => model.GroupsList?.Count > 0 ? model.GroupsList : null, "the rounds");

            AssertStage(page, Stages[0]);
            Assert.Equal(new[] { "Semifinal", "Final" }, rounds.Select(r => r.Name));
            Assert.Equal(new[] { "1", "2" }, rounds[0].Select(m => m.Match));
            // Semifinal 1 is won by side 1 and semifinal 2 by side 2; the final has no score yet.
            Assert.Equal(new[] { "Green", "Black" }, new[] { rounds[0][0].BackgroundColor1, rounds[0][0].BackgroundColor2 });
            Assert.Equal(new[] { "Black", "Green" }, new[] { rounds[0][1].BackgroundColor1, rounds[0][1].BackgroundColor2 });
            Assert.Equal(new[] { "-", "-" }, new[] { rounds[1][0].Games1, rounds[1][0].Games2 });
        }

        [Fact]
        public void TheStageRankingSharesPlacesOnTiesAndMarksTheUser()
        {
            OpenStage(1, "Ranking 1ra Etapa");
            Genre<S2GeneralRankingPage>("Varonil");
            var page = Category<S3GeneralRankingPage>("Primera");
            var model = (GeneralRankingViewModel)page.BindingContext;
            var rows = WaitFor(() => model.DetailList?.Count == 6 ? model.DetailList : null, "the ranking");

            Assert.Equal("Ranking 1ra Etapa", page.Title);
            AssertStage(page, Stages[0]);
            // Ties share a place, and the next total takes the next number: 10 and 10 are 1st, 8
            // and 8 are 2nd, 5 and 5 are 3rd. Only 1st places get 'medal', and only the logged-in
            // user's row is Green.
            Assert.Equal(new[] { 10, 10, 8, 8, 5, 5 }, rows.Select(r => r.TotalPoints));
            Assert.Equal(new[] { 1, 1, 2, 2, 3, 3 }, rows.Select(r => r.Position));
            Assert.Equal(new[] { "medal", "medal", "none", "none", "none", "none" }, rows.Select(r => r.Image));
            Assert.Equal("Juan Pérez", rows.Single(r => r.Color == "Green").Name);
        }

        [Fact]
        public void TheGlobalRankingShowsThePointsOfEveryStage()
        {
            Start();
            Tap(WaitPage<LoginPage>(), "Resultados Generales");
            WaitPage<MenuPhase1Page>();
            Flyout("Ranking Global Golden Point");
            WaitPage<S1GlobalRankingPage>();
            Genre<S2GlobalRankingPage>("Varonil");
            var page = Category<S3GlobalRankingPage>("Primera");
            var model = (GlobalRankingViewModel)page.BindingContext;
            var rows = WaitFor(() => model.GlobalRankingList?.Count == 6 ? model.GlobalRankingList : null, "the ranking");

            Assert.Equal("Varonil, Primera", model.SubTitle);
            var first = rows[0];
            // In the second row TPF is 24, the sum 8 + 12 + 4 of the three stage columns checked
            // here.
            Assert.Equal(("Mario Ruiz", 1, 10, 6, 0, 36), (first.FullName, first.Position, first.TP1, first.TP2, first.TP5, first.TPF));
            var second = rows[1];
            Assert.Equal(("Juan Pérez", 2, 8, 12, 4, 24), (second.FullName, second.Position, second.TP1, second.TP2, second.TP5, second.TPF));
            // Here places are skipped after ties, unlike the stage ranking: the last two rows both
            // sit in place 5.
            Assert.Equal(new[] { 5, 5 }, rows.Skip(4).Select(r => r.Position));
        }

        [Fact]
        public void MyPointsGroupByGenreAndOpenTheUsersHistory()
        {
            StartLoggedIn();
            Flyout("Ranking de Usuario");
            var page = WaitPage<S1UserInfoPage>();
            var model = (UserInfoViewModel)page.BindingContext;
            var groups = WaitFor(() => model.PointByCategoryList?.Count == 2 ? model.PointByCategoryList : null, "the points");

            Assert.Equal(new[] { "Varonil", "Mixto" }, groups.Select(g => g.GenreName));
            var primera = groups[0].Single();
            // The total of 24 equals the history rows 8 + 12 + 4 checked after selecting this
            // category.
            Assert.Equal(("Primera", 24), (primera.Category, primera.Points));

            // Selecting the category opens the history page, whose subtitle joins genre and
            // category with ' - ' rather than the ', ' of the results pages.
            Select(page, primera);
            var history = (UserInfoViewModel)WaitPage<S2UserInfoPage>().BindingContext;
            var rows = WaitFor(() => history.HistoryPoints?.Count == 3 ? history.HistoryPoints : null, "the history");
            Assert.Equal("Varonil - Primera", history.SubTitle);
            Assert.Equal(new[] { 8, 12, 4 }, rows.Select(r => r.Points));
        }

        [Fact]
        public void NextStagesShowTheCalendar()
        {
            StartLoggedIn();
            Flyout("Proximas Etapas Circuito M3");

            var calendar = All<Image>(WaitPage<NextStepsPage>()).Single();
            // The calendar is the page's only image, a remote one whose full address is compared
            // as its original string.
            Assert.Equal("https://calendar-host.example/calendario-gp.jpeg", ((UriImageSource)calendar.Source).Uri.OriginalString);
        }
    }
}
