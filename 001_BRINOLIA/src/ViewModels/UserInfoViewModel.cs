/*
 * Shows a user's points at two levels, chosen by the step passed to the constructor. With step 0,
 * LoadData fetches per-category point rows for the user id stored in preferences and groups them
 * by genre into PointByCategoryList. SelectCommand then navigates to the detail route carrying the
 * tapped item's genre and category. With any other step, LoadDetail fetches the points history for
 * that genre and category into HistoryPoints, and SubTitle shows both names. Both loaders wrap the
 * web call in a loading popup and show the first error on failure.
 */
using BRINOLIA.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BRINOLIA.ViewModels
{
    public class UserInfoViewModel : BaseViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Only step 0 creates SelectCommand; for other steps the ids and names feed the detail
        /// load instead. Example: genre "X" and category "Y" give the SubTitle "X - Y".
        /// </summary>
        public UserInfoViewModel(int step, Guid genreId, Guid categoryId, string genre, string category)
        {
            if (step == 0)
            {
                LoadData();
                SelectCommand = new Command(Select);
            }
            else
            {
                SubTitle = genre + " - " + category;
                LoadDetail(genreId, categoryId);
            }
        }

        private ObservableCollection<HistoryPoints> _historyPoints;
        public ObservableCollection<HistoryPoints> HistoryPoints
        {
            get => _historyPoints;
            set
            {
                _historyPoints = value;
                OnPropertyChanged(nameof(HistoryPoints));
            }
        }

        private ObservableCollection<PointsByCategoryGroup> _pointByCategoryList;
        public ObservableCollection<PointsByCategoryGroup> PointByCategoryList
        {
            get => _pointByCategoryList;
            set
            {
                _pointByCategoryList = value;
                OnPropertyChanged(nameof(PointByCategoryList));
            }
        }

        private string _subtitle;
        public string SubTitle
        {
            get => _subtitle;
            set
            {
                _subtitle = value;
                OnPropertyChanged(nameof(SubTitle));
            }
        }

        public Command SelectCommand { get; }

        /// <summary>
        /// Expects a PointsByCategoryDetail. Its four values are joined with commas in the order
        /// genre id, category id, genre, category.
        /// </summary>
        public async void Select(object obj)
        {
            PointsByCategoryDetail item = obj as PointsByCategoryDetail;
            await Shell.Current.GoToAsync($"S2UserInfoPage?data={item.GenreId},{item.CategoryId},{item.Genre},{item.Category}");
        }

        private Guid _genreId;
        private Guid _categoryId;
        private string _genre;
        private string _category;

        /// <summary>
        /// A user id must be stored under the UserId preference, since new Guid on an empty string
        /// throws FormatException. The list is replaced before the call so old groups vanish at
        /// once. Each genre group is then added as soon as it is built.
        /// </summary>
        public async void LoadData()
        {
            PointByCategoryList = new ObservableCollection<PointsByCategoryGroup>();

            Views.CustomLoaderPage loadingPage = new Views.CustomLoaderPage();
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(loadingPage);

            DataHelpers.ProxyWebApi webApi = new DataHelpers.ProxyWebApi();
            string userId = Preferences.Get("UserId", string.Empty);
            var result = await webApi.GetOnlyUserInfo(new Guid(userId));

            if (result.Success)
            {
                // Builds one group per distinct genre value and fills it with every row of that
                // genre. Example: rows (X, A), (Y, B), (X, C) give group X holding A and C, and
                // group Y holding B.
                var list = result.Value.Select(p => p.Genre).Distinct().ToList();
                list.ForEach(p =>
                {
                    var genreRows = result.Value.Where(m => m.Genre == p).ToList();
                    List<PointsByCategoryDetail> details = new List<PointsByCategoryDetail>();

                    genreRows.ForEach(n =>
                    {
                        // The response's genereId field supplies GenreId, which Select later puts
                        // first in the route.
                        details.Add(new PointsByCategoryDetail
                        {
                            Category = n.Category,
                            Points = n.Points,
                            GenreId = n.genereId,
                            CategoryId = n.CategoryId,
                            Genre = n.Genre
                        });
                    });

                    PointByCategoryList.Add(new PointsByCategoryGroup(p, details));
                });
            }
            else
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new Views.MessagePage(result.Errors.First()));
            }

            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(loadingPage);
        }

        /// <summary>
        /// Reads the same UserId preference as LoadData, with the same requirement that it holds a
        /// valid Guid. HistoryPoints is reset first, then filled one row at a time with copies of
        /// the returned fields, so the view updates with each added entry.
        /// </summary>
        public async void LoadDetail(Guid genreId, Guid categoryId)
        {
            HistoryPoints = new ObservableCollection<HistoryPoints>();

            Views.CustomLoaderPage loadingPage = new Views.CustomLoaderPage();
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(loadingPage);

            DataHelpers.ProxyWebApi webApi = new DataHelpers.ProxyWebApi();
            var result = await webApi.GetHistoryPoints(new Guid(Preferences.Get("UserId", string.Empty)), genreId, categoryId);

            if (result.Success)
            {
                result.Value.ForEach((p) =>
                {
                    HistoryPoints.Add(new HistoryPoints
                    {
                        CategoryId = p.CategoryId,
                        DateGame = p.DateGame,
                        GenreId = p.GenreId,
                        Points = p.Points,
                        Type = p.Type
                    });
                });
            }
            else
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new Views.MessagePage(result.Errors.First()));
            }

            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(loadingPage);
        }
    }
}
