/*
 * Drives a ranking browser with three branches chosen by the step argument: step 0 offers three
 * genre commands, step 1 loads the categories of one genre, and any other step loads and ranks the
 * players of one genre and category within a circuit. Each step navigates to the next Shell route
 * and passes its state as one comma-joined query value, so the circuit id and the image, phase,
 * subphase, price, points and date strings ride along to every page. Loading pushes a popup
 * loader, calls ProxyWebApi, fills a fresh ObservableCollection or shows the first error, then
 * removes the loader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using BRINOLIA.Models;
using System.Collections.ObjectModel;
using BRINOLIA.DataHelpers;
using BRINOLIA.Views;
using Rg.Plugins.Popup.Services;
using BRINOLIA.Helpers;

namespace BRINOLIA.ViewModels
{
    public class GeneralRankingViewModel : BaseViewModel
    {
        private ObservableCollection<GlobalRankingDetails> _detailList;
        public ObservableCollection<GlobalRankingDetails> DetailList
        {
            get { return _detailList; }
            set { _detailList = value; OnPropertyChanged("DetailList"); }
        }

        private ObservableCollection<GlobalRankingGrouping> _rankingList;
        public ObservableCollection<GlobalRankingGrouping> GlobalRankingList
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
        private string _image;
        public string Image
        {
            get { return _image; }
            set { _image = value; OnPropertyChanged("Image"); }
        }
        private string _phase;
        public string Phase
        {
            get { return _phase; }
            set { _phase = value; OnPropertyChanged("Phase"); }
        }

        private string _subPhase;
        public string Subphase
        {
            get { return _subPhase; }
            set { _subPhase = value; OnPropertyChanged("Subphase"); }
        }
        private string _points;
        public string Points
        {
            get { return _points; }
            set { _points = value; OnPropertyChanged("Points"); }
        }
        private string _price;
        public string Price
        {
            get { return _price; }
            set { _price = value; OnPropertyChanged("Price"); }
        }
        private string _date;
        public string Date
        {
            get { return _date; }
            set { _date = value; OnPropertyChanged("Date"); }
        }


        /// <summary>
        /// Kept from the constructor so later navigation can rebuild the query; _genreId and
        /// _genreName are only set at step 1.
        /// </summary>
        private Guid _genreId;
        private Guid _circuitId;
        private string _genreName;
        /// <summary>
        /// Only the commands for the current step are created; the others stay null.
        /// </summary>
        public Command SelectComand { get; }
        public Command SelectVaronilCommand { get; }
        public Command SelectFemenilCommand { get; }
        public Command SelectMixtoCommand { get; }

        public GeneralRankingViewModel(int step, Guid genreId, string category, string genreName,
            Guid circuitId, string image, string phase, string subphase, string points, string price, string date)
        {
            _circuitId = circuitId;
            Image = image;
            Phase = phase;
            Subphase = subphase;
            Points = points;
            Price = price;
            Date = date;

            // Loads start from the constructor but are async void, so it returns before data
            // arrives and the lists fill in later.
            if (step == 0)
            {
                SelectVaronilCommand = new Command<object>(SelectVaronil);
                SelectFemenilCommand = new Command<object>(SelectFemenil);
                SelectMixtoCommand = new Command<object>(SelectMixto);
            }
            else if (step == 1)
            {
                SubTitle = genreName;
                SelectComand = new Command<object>(SelectDetail);
                _genreId = genreId;
                _genreName = genreName;
                LoadData(genreId);
            }
            else
            {
                SubTitle = genreName + ", " + category;
                LoadDataDetail(genreId, category);
            }
        }

        /// <summary>
        /// Expects the tapped Category as parameter and sends genre id, category name, genre name,
        /// circuit id, image, phase, subphase, price, points and date, in that order.
        /// </summary>
        public async void SelectDetail(object obj)
        {
            var item = obj as Category;
            await Shell.Current.GoToAsync("S3GeneralRankingPage?data=" + _genreId.ToString() + "," + item.Name + "," + _genreName + "," + _circuitId.ToString()
                + "," + Image + "," + Phase + "," + Subphase + "," + Price + "," + Points + "," + Date);
        }
        /// <summary>
        /// Each genre command sends a fixed genre id and its name, then the circuit id and the same
        /// carried strings, to the S2 route.
        /// </summary>
        public async void SelectVaronil(object obj)
        {
            await Shell.Current.GoToAsync("S2GeneralRankingPage?data=60C34C1C-7DA2-49A1-9DAB-6FE3DFB782BD" + ",Varonil," + _circuitId.ToString()
                + "," + Image + "," + Phase + "," + Subphase + "," + Price + "," + Points + "," + Date);
        }
        public async void SelectFemenil(object obj)
        {
            await Shell.Current.GoToAsync("S2GeneralRankingPage?data=91233E98-9E44-468D-9339-11B3AF3A27DE" + ",Femenil," + _circuitId.ToString()
                + "," + Image + "," + Phase + "," + Subphase + "," + Price + "," + Points + "," + Date);
        }
        public async void SelectMixto(object obj)
        {
            await Shell.Current.GoToAsync("S2GeneralRankingPage?data=94D7C85D-FDBF-4999-85B1-5621139AEB75" + ",Mixto," + _circuitId.ToString()
                + "," + Image + "," + Phase + "," + Subphase + "," + Price + "," + Points + "," + Date);
        }

        public async void LoadData(Guid genreId)
        {
            // Replaced before the request so the bound list starts empty; items are then added one
            // by one, each raising a collection change.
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
                // Only the first server error is shown, and the loader is removed after it either
                // way.
                await PopupNavigation.Instance.PushAsync(new MessagePage(result.Errors.First()));
            }
            await PopupNavigation.Instance.RemovePageAsync(loadingPage);
        }

        public async void LoadDataDetail(Guid genreId, string category)
        {

            // DetailList is reset before the request, so a failed load leaves the list empty.
            DetailList = new ObservableCollection<GlobalRankingDetails>();
            CustomLoaderPage loadingPage = new CustomLoaderPage();
            await PopupNavigation.Instance.PushAsync(loadingPage);


            var svc = new ProxyWebApi();
            // Fetches the whole circuit ranking and filters it locally to one genre and category
            // name, highest TotalPoints first.
            ResponseResultWithValue<List<GlobalRanking>> result = await svc.GetGlobalRankingV2(_circuitId);
            if (result.Success)
            {
                // Empty when no user is stored, and then every row stays Black; otherwise the row
                // whose UserId matches turns Green.
                string userId = Preferences.Get("UserId", string.Empty);
                // Ties share a position and the next distinct score takes the next number: points
                // 30, 30, 20 give positions 1, 1, 2, and both 30s get the medal.
                int indx = 1;
                int position = 1;
                var dataList = result.Value.Where(l => l.GenreId == genreId && l.Category == category).OrderByDescending(j => j.TotalPoints).ToList();
                int lastPoints = 0;
                dataList.ForEach(p =>
                {
                    lastPoints = p.TotalPoints;
                    DetailList.Add(new GlobalRankingDetails()
                    { 
                        Position = position,
                        Name = p.Name, 
                        TotalPoints = p.TotalPoints, 
                        Category = p.Category,
                        GenreId = p.GenreId,
                        Color = string.IsNullOrWhiteSpace(userId) ? "Black" : p.UserId == new Guid(userId) ? "Green" : "Black",
                        Image = position == 1 ? "medal" : "none"
                    });
                    // After this increment indx is one ahead of the current row, so dataList[indx
                    // - 1] is the next row; position only advances when that next row has
                    // different points.
                    indx++;
                    // The indx <= Count test stops the look-ahead after the last row.
                    if (indx <= dataList.Count && dataList[indx - 1].TotalPoints != lastPoints)
                    {
                        position++;
                    }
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
