/*
 * Drives the same three-branch flow as GeneralRankingViewModel for the full ranking: step 0
 * exposes genre commands, step 1 loads a genre's categories, and other steps load ranking rows for
 * one genre and category id. Navigation passes state to the next Shell route as a comma-joined
 * query value, here carrying only genre and category data. Loads wrap a ProxyWebApi call in a
 * popup loader and show the first error on failure.
 */
using BRINOLIA.DataHelpers;
using BRINOLIA.Models;
using BRINOLIA.Views;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BRINOLIA.ViewModels
{
    public class GlobalRankingViewModel : BaseViewModel, INotifyPropertyChanged
    {
        private ObservableCollection<FullRanking> _rankingList;
        public ObservableCollection<FullRanking> GlobalRankingList
        {
            get { return _rankingList; }
            set { _rankingList = value; OnPropertyChanged("GlobalRankingList"); }
        }

        private ObservableCollection<Category> _categoryList;
        public ObservableCollection<Category> CategoryList
        {
            get { return _categoryList; }
            set { _categoryList = value; OnPropertyChanged("CategoryList"); }
        }
        private GlobalRankingDetails _detail;
        public GlobalRankingDetails Detail
        {
            get { return _detail; }
            set { _detail = value; OnPropertyChanged("Detail"); }
        }

        private string _subtitle;
        public string SubTitle
        {
            get { return _subtitle; }
            set { _subtitle = value; OnPropertyChanged("SubTitle"); }
        }
        

        /// <summary>
        /// Set at steps 1 and 2; LoadDataDetail reads the genre and category ids from these fields
        /// rather than from its arguments.
        /// </summary>
        private Guid _genreId;
        private Guid _categoryId;
        private string _genreName;
        public Command SelectCommand { get; }
        public Command SelectVaronilCommand { get; }
        public Command SelectFemenilCommand { get; }
        public Command SelectMixtoCommand { get; }

        /// <summary>
        /// The constructor starts loads as async void calls and returns before their data arrives.
        /// </summary>
        public GlobalRankingViewModel(int step, Guid genreId, string category, string genreName, Guid categoryId)
        {
            if (step == 0)
            {
                SelectVaronilCommand = new Command<object>(SelectVaronil);
                SelectFemenilCommand = new Command<object>(SelectFemenil);
                SelectMixtoCommand = new Command<object>(SelectMixto);
            }
            else if (step == 1)
            {
                SubTitle = genreName;
                SelectCommand = new Command<object>(SelectDetail);
                _genreId = genreId;
                _genreName = genreName;
                _categoryId = categoryId;
                LoadData(genreId);
            }
            else
            {
                // Assigned before LoadDataDetail, which queries with _genreId and _categoryId.
                _genreId = genreId;
                _genreName = genreName;
                _categoryId = categoryId;
                SubTitle = genreName + ", " + category;
                LoadDataDetail(genreId, category);
            }
        }

        

        /// <summary>
        /// Expects the tapped Category; sends genre id, category name, genre name and the
        /// category's Id as the fourth field.
        /// </summary>
        public async void SelectDetail(object obj)
        {
            var item = obj as Category;
            await Shell.Current.GoToAsync("S3GlobalRankingPage?data=" + _genreId.ToString() + "," + item.Name + "," + _genreName + "," + item.Id.ToString());
        }
        /// <summary>
        /// Each genre command sends a fixed genre id and its name only, with no circuit or display
        /// fields.
        /// </summary>
        public async void SelectVaronil(object obj)
        {
            await Shell.Current.GoToAsync("S2GlobalRankingPage?data=60C34C1C-7DA2-49A1-9DAB-6FE3DFB782BD" + ",Varonil");
        }
        public async void SelectFemenil(object obj)
        {
            await Shell.Current.GoToAsync("S2GlobalRankingPage?data=91233E98-9E44-468D-9339-11B3AF3A27DE" + ",Femenil");
        }
        public async void SelectMixto(object obj)
        {
            await Shell.Current.GoToAsync("S2GlobalRankingPage?data=94D7C85D-FDBF-4999-85B1-5621139AEB75" + ",Mixto");
        }

        public async void LoadData(Guid genreId)
        {
            // Reset before the request so the bound list starts empty and fills item by item.
            CategoryList = new ObservableCollection<Category>();
            CustomLoaderPage loadingPage = new CustomLoaderPage();
            await PopupNavigation.Instance.PushAsync(loadingPage);


            var svc = new ProxyWebApi();
            ResponseResultWithValue<List<Category>> result = await svc.GetCategories(genreId);
            if (result.Success)
            {
                result.Value.ForEach(p =>
                {
                    CategoryList.Add(new Category()
                    {
                        Id = p.Id,
                        Name = p.Name,
                        GenreId = p.GenreId
                    });
                });
            }
            else
            {
                // Only the first error is shown, and the loader is removed after it on both paths.
                await PopupNavigation.Instance.PushAsync(new MessagePage(result.Errors.First()));
            }
            await PopupNavigation.Instance.RemovePageAsync(loadingPage);
        }

        public async void LoadDataDetail(Guid genreId, string category)
        {

            // Reset before the request, so a failed load leaves an empty list.
            GlobalRankingList = new ObservableCollection<FullRanking>();
            CustomLoaderPage loadingPage = new CustomLoaderPage();
            await PopupNavigation.Instance.PushAsync(loadingPage);

            var svc = new ProxyWebApi();
            // Returns rows for the stored genre and category ids; no circuit id is sent.
            ResponseResultWithValue<List<FullRanking>> result = await svc.GetFullGlobalRankingAsync(_genreId, _categoryId);
            if (result.Success)
            {
                string userId = Preferences.Get("UserId", string.Empty);
                
                // Rows are copied field by field with the server's Position and TP1 to TPF values
                // as given; unlike GeneralRankingViewModel, nothing is re-sorted or re-ranked
                // here.
                result.Value.ForEach(p =>
                {
                    GlobalRankingList.Add(new FullRanking() { UserId = p.UserId, FullName = p.FullName, Position = p.Position, TP1 = p.TP1, TP2 = p.TP2, TP3 = p.TP3, TP4 = p.TP4, TP5 = p.TP5, TPF = p.TPF });
                });
            }
            else
            {
                await PopupNavigation.Instance.PushAsync(new MessagePage(result.Errors.First()));
            }
            await PopupNavigation.Instance.RemovePageAsync(loadingPage);
        }
    }

}
