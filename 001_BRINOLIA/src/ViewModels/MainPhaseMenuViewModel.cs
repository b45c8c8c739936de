/*
 * Serves a menu for one numbered phase and routes to its inscription, groups, versus and ranking
 * pages. In each of those navigation methods, the phase number given to the constructor selects a
 * branch of the same six-branch table. Each branch fixes a Guid id plus img, phase, sport,
 * categories, price and dates strings. These are comma-joined into a single data query parameter
 * for the target Shell route. The login command instead routes to LoginPage with data=true.
 */
using System;
using Xamarin.Forms;

namespace BRINOLIA.ViewModels
{
    public class MainPhaseMenuViewModel : BaseViewModel
    {
        /// <summary>
        /// Set once by the constructor and read by every navigation method. Only the values 1
        /// through 6 match a branch.
        /// </summary>
        int PhaseNumber;

        #region Commands
        /// <summary>
        /// Each command wraps the method with the same suffix. All but GoToLogin receive the
        /// command parameter, which they ignore.
        /// </summary>
        public Command GoToLoginCommand { get; }
        public Command GoToGroupsCommand { get; }
        public Command GoToVsCommand { get; }
        public Command GoToRankingCommand { get; }
        public Command GoToInscriptionCommand { get; }
        #endregion

        public MainPhaseMenuViewModel(int phaseNumber)
        {
            GoToLoginCommand = new Command(GoToLogin);
            GoToGroupsCommand = new Command(GoToGroups);
            GoToVsCommand = new Command(GoToVs);
            GoToRankingCommand = new Command(GoToRanking);
            GoToInscriptionCommand = new Command(GoToInscription);

            this.PhaseNumber = phaseNumber;
        }

        /// <summary>
        /// Routes to LoginPage with the data query value true. It is async void so the command can
        /// call it directly, which means callers cannot await it or catch its failures.
        /// </summary>
        public async void GoToLogin()
        {
            await Shell.Current.GoToAsync($"LoginPage?data=true");
        }

        /// <summary>
        /// Resolves the phase's fixed values and routes to S1InscriptionsPage. Its field order
        /// differs from the other three routes: id, price, dates, img, phase, sport, categories.
        /// </summary>
        public async void GoToInscription(object obj)
        {
            // Defaults used when PhaseNumber matches no branch. The route is still taken, carrying
            // Guid.Empty followed by six empty fields.
            var idPhase = Guid.Empty;
            var img = string.Empty;
            var phase = string.Empty;
            var sport = string.Empty;
            var categories = string.Empty;
            var price = string.Empty;
            var dates = string.Empty;

            // Each branch sets all seven values together. Adding or changing a phase means making
            // the same change here and in GoToGroups, GoToVs and GoToRanking, or the four routes
            // will disagree.
            if (PhaseNumber == 1)
            {
                idPhase = new Guid("61097AE6-4AC9-41A0-9B6F-B4A280AE1682");
                img = "Etapa1_1.png";
                phase = "1ra Etapa";
                sport = "Sportika";
                categories = "M3000";
                price = "950 MXN";
                dates = "8 - 11 Febrero";
            }
            else if (PhaseNumber == 2)
            {
                idPhase = new Guid("D5FC528B-9C6C-4F07-AA08-64C080929792");
                img = "Etapa2.png";
                phase = "2da Etapa";
                sport = "Breakpoint";
                categories = "M3000";
                price = "950 MXN";
                dates = "11 - 14 Abril";
            }
            else if (PhaseNumber == 3)
            {
                idPhase = new Guid("544E46EC-46CC-4EBA-9069-A7108686DA7F");
                img = "Etapa3_2.png";
                phase = "3ra Etapa";
                sport = "Pádel Company";
                categories = "M4000";
                price = "950 MXN";
                dates = "6 - 9 Junio";
            }
            else if (PhaseNumber == 4)
            {
                idPhase = new Guid("A814F0DA-08F3-4BC9-83AC-58D4398BDA3C");
                img = "Etapa1_1.png";
                phase = "4ta Etapa";
                sport = "Sportika";
                categories = "M3000";
                price = "950 MXN";
                dates = "5 - 8 Septiembre";
            }
            else if (PhaseNumber == 5)
            {
                idPhase = new Guid("4CDA2C81-1D15-4260-A369-EFD252E5D678");
                img = "Etapa5_1.png";
                phase = "5ta Etapa";
                sport = "Golden Point - Scorpion";
                categories = "M4000";
                price = "950 MXN";
                dates = "04 - 08 Diciembre";
            }
            else if (PhaseNumber == 6)
            {
                idPhase = new Guid("E99D314C-88F1-4DAD-A022-9D33F58C21CB");
                img = "Etapa6.png";
                phase = "Master Final ";
                sport = "Golden Point";
                categories = "N/A";
                price = "950 MXN";
                dates = "27 Noviembre - 01 Diciembre";
            }

            // The Guid is written in its default hyphenated form. For phase 2 the query becomes
            // data= followed by the id, price, dates, image name, phase label, sport and category,
            // in that order and separated by commas. None of the shown values contains a comma, so
            // the query always has seven comma-separated pieces; a value with a comma would add
            // pieces.
            await Shell.Current.GoToAsync("S1InscriptionsPage?data=" + idPhase + "," + price + "," + dates + "," + img + "," + phase + "," + sport + "," + categories);
        }


        /// <summary>
        /// Uses the same table as GoToInscription and routes to S1GroupsPage, with fields ordered
        /// id, img, phase, sport, price, categories, dates.
        /// </summary>
        public async void GoToGroups(object obj)
        {
            var idPhase = Guid.Empty;
            var img = string.Empty;
            var phase = string.Empty;
            var sport = string.Empty;
            var categories = string.Empty;
            var price = string.Empty;
            var dates = string.Empty;

            // PhaseNumber is tested in the same order as in GoToInscription, and an unmatched
            // value again leaves the defaults in place.
            if (PhaseNumber == 1)
            {
                idPhase = new Guid("61097AE6-4AC9-41A0-9B6F-B4A280AE1682");
                img = "Etapa1_1.png";
                phase = "1ra Etapa";
                sport = "Sportika";
                categories = "M3000";
                price = "950 MXN";
                dates = "8 - 11 Febrero";
            }
            else if (PhaseNumber == 2)
            {
                idPhase = new Guid("D5FC528B-9C6C-4F07-AA08-64C080929792");
                img = "Etapa2.png";
                phase = "2da Etapa";
                sport = "Breakpoint";
                categories = "M3000";
                price = "950 MXN";
                dates = "11 - 14 Abril";
            }
            else if (PhaseNumber == 3)
            {
                idPhase = new Guid("544E46EC-46CC-4EBA-9069-A7108686DA7F");
                img = "Etapa3_2.png";
                phase = "3ra Etapa";
                sport = "Pádel Company";
                categories = "M4000";
                price = "950 MXN";
                dates = "6 - 9 Junio";
            }
            else if (PhaseNumber == 4)
            {
                idPhase = new Guid("A814F0DA-08F3-4BC9-83AC-58D4398BDA3C");
                img = "Etapa1_1.png";
                phase = "4ta Etapa";
                sport = "Sportika";
                categories = "M3000";
                price = "950 MXN";
                dates = "5 - 8 Septiembre";
            }
            else if (PhaseNumber == 5)
            {
                idPhase = new Guid("4CDA2C81-1D15-4260-A369-EFD252E5D678");
                img = "Etapa5_1.png";
                phase = "5ta Etapa";
                sport = "Golden Point - Scorpion";
                categories = "M4000";
                price = "950 MXN";
                dates = "04 - 08 Diciembre";
            }
            else if (PhaseNumber == 6)
            {
                idPhase = new Guid("E99D314C-88F1-4DAD-A022-9D33F58C21CB");
                img = "Etapa6.png";
                phase = "Master Final ";
                sport = "Golden Point";
                categories = "N/A";
                price = "950 MXN";
                dates = "27 Noviembre - 01 Diciembre";
            }
            // This order matches GoToVs and GoToRanking but not GoToInscription, so a page that
            // reads fields by position must follow the order of its own route.
            await Shell.Current.GoToAsync("S1GroupsPage?data=" + idPhase + "," + img + "," + phase + "," + sport + "," + price + "," + categories + "," + dates);
        }

        /// <summary>
        /// Uses the same table and routes to S1VsPage, with the same field order as GoToGroups.
        /// </summary>
        public async void GoToVs(object obj)
        {
            var idPhase = Guid.Empty;
            var img = string.Empty;
            var phase = string.Empty;
            var sport = string.Empty;
            var categories = string.Empty;
            var price = string.Empty;
            var dates = string.Empty;

            // Same branches and values as the other three methods; a change to one phase must be
            // repeated here.
            if (PhaseNumber == 1)
            {
                idPhase = new Guid("61097AE6-4AC9-41A0-9B6F-B4A280AE1682");
                img = "Etapa1_1.png";
                phase = "1ra Etapa";
                sport = "Sportika";
                categories = "M3000";
                price = "950 MXN";
                dates = "8 - 11 Febrero";
            }
            else if (PhaseNumber == 2)
            {
                idPhase = new Guid("D5FC528B-9C6C-4F07-AA08-64C080929792");
                img = "Etapa2.png";
                phase = "2da Etapa";
                sport = "Breakpoint";
                categories = "M3000";
                price = "950 MXN";
                dates = "11 - 14 Abril";
            }
            else if (PhaseNumber == 3)
            {
                idPhase = new Guid("544E46EC-46CC-4EBA-9069-A7108686DA7F");
                img = "Etapa3_2.png";
                phase = "3ra Etapa";
                sport = "Pádel Company";
                categories = "M4000";
                price = "950 MXN";
                dates = "6 - 9 Junio";
            }
            else if (PhaseNumber == 4)
            {
                idPhase = new Guid("A814F0DA-08F3-4BC9-83AC-58D4398BDA3C");
                img = "Etapa1_1.png";
                phase = "4ta Etapa";
                sport = "Sportika";
                categories = "M3000";
                price = "950 MXN";
                dates = "5 - 8 Septiembre";
            }
            else if (PhaseNumber == 5)
            {
                idPhase = new Guid("4CDA2C81-1D15-4260-A369-EFD252E5D678");
                img = "Etapa5_1.png";
                phase = "5ta Etapa";
                sport = "Golden Point - Scorpion";
                categories = "M4000";
                price = "950 MXN";
                dates = "04 - 08 Diciembre";
            }
            else if (PhaseNumber == 6)
            {
                idPhase = new Guid("E99D314C-88F1-4DAD-A022-9D33F58C21CB");
                img = "Etapa6.png";
                phase = "Master Final ";
                sport = "Golden Point";
                categories = "N/A";
                price = "950 MXN";
                dates = "27 Noviembre - 01 Diciembre";
            }

            // The fields are in the same order as in GoToGroups: id, img, phase, sport, price,
            // categories, dates.
            await Shell.Current.GoToAsync("S1VsPage?data=" + idPhase + "," + img + "," + phase + "," + sport + "," + price + "," + categories + "," + dates);
        }

        /// <summary>
        /// Uses the same table and routes to S1GeneralRankingPage, with the same field order as
        /// GoToGroups.
        /// </summary>
        public async void GoToRanking(object obj)
        {
            var idPhase = Guid.Empty;
            var img = string.Empty;
            var phase = string.Empty;
            var sport = string.Empty;
            var categories = string.Empty;
            var price = string.Empty;
            var dates = string.Empty;

            // Same six branches; a PhaseNumber outside 1 to 6 still navigates, but with the
            // default values.
            if (PhaseNumber == 1)
            {
                idPhase = new Guid("61097AE6-4AC9-41A0-9B6F-B4A280AE1682");
                img = "Etapa1_1.png";
                phase = "1ra Etapa";
                sport = "Sportika";
                categories = "M3000";
                price = "950 MXN";
                dates = "8 - 11 Febrero";
            }
            else if (PhaseNumber == 2)
            {
                idPhase = new Guid("D5FC528B-9C6C-4F07-AA08-64C080929792");
                img = "Etapa2.png";
                phase = "2da Etapa";
                sport = "Breakpoint";
                categories = "M3000";
                price = "950 MXN";
                dates = "11 - 14 Abril";
            }
            else if (PhaseNumber == 3)
            {
                idPhase = new Guid("544E46EC-46CC-4EBA-9069-A7108686DA7F");
                img = "Etapa3_2.png";
                phase = "3ra Etapa";
                sport = "Pádel Company";
                categories = "M4000";
                price = "950 MXN";
                dates = "6 - 9 Junio";
            }
            else if (PhaseNumber == 4)
            {
                idPhase = new Guid("A814F0DA-08F3-4BC9-83AC-58D4398BDA3C");
                img = "Etapa1_1.png";
                phase = "4ta Etapa";
                sport = "Sportika";
                categories = "M3000";
                price = "950 MXN";
                dates = "5 - 8 Septiembre";
            }
            else if (PhaseNumber == 5)
            {
                idPhase = new Guid("4CDA2C81-1D15-4260-A369-EFD252E5D678");
                img = "Etapa5_1.png";
                phase = "5ta Etapa";
                sport = "Golden Point - Scorpion";
                categories = "M4000";
                price = "950 MXN";
                dates = "04 - 08 Diciembre";
            }
            else if (PhaseNumber == 6)
            {
                idPhase = new Guid("E99D314C-88F1-4DAD-A022-9D33F58C21CB");
                img = "Etapa6.png";
                phase = "Master Final ";
                sport = "Golden Point";
                categories = "N/A";
                price = "950 MXN";
                dates = "27 Noviembre - 01 Diciembre";
            }

            // The values are concatenated as written, spaces and accented letters included, into
            // the route string passed to GoToAsync.
            await Shell.Current.GoToAsync("S1GeneralRankingPage?data=" + idPhase + "," + img + "," + phase + "," + sport + "," + price + "," + categories + "," + dates);
        }
    }
}
