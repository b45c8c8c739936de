/*
 * Drives a group-stage browser with three branches chosen by the step argument: step 0 offers
 * genre commands, step 1 loads a genre's categories, and other steps load the groups and their
 * matches for one genre, category and circuit. Like the ranking view models it moves between Shell
 * routes with a comma-joined query value carrying the circuit id and the image, phase, subphase,
 * price, points and date strings. Category loading uses a popup loader, while group loading
 * signals progress through IsRefreshing and can be repeated through ReloadCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIA.Models;
using BRINOLIA.Helpers;
using BRINOLIA.DataHelpers;
using Rg.Plugins.Popup.Services;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Essentials;
using BRINOLIA.Views;
using System.ComponentModel;

namespace BRINOLIA.ViewModels
{
    public class GroupsViewModel : BaseViewModel, INotifyPropertyChanged
    {
        private ObservableCollection<GroupsInfo> _groupsList;
        public ObservableCollection<GroupsInfo> GroupsList
        {
            get { return _groupsList; }
            set { _groupsList = value; OnPropertyChanged("GroupsList"); }
        }

        private ObservableCollection<Category> _categoryList;
        public ObservableCollection<Category> CategoryList
        {
            get { return _categoryList; }
            set { _categoryList = value; OnPropertyChanged("CategoryList"); }
        }

        /// <summary>
        /// True while LoadDataDetail is running; it is cleared on both success and failure.
        /// </summary>
        private bool _isRefreshing;

        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set { _isRefreshing = value; OnPropertyChanged("IsRefreshing"); }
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
        /// Stored so navigation and Reload can reuse them; _categoryId is only set at the last
        /// step, _genreName only at step 1.
        /// </summary>
        private Guid _genreId;
        private Guid _categoryId;
        private Guid _circuitId;
        private string _genreName;
        public Command SelectCommand { get; }
        public Command SelectVaronilCommand { get; }
        public Command SelectFemenilCommand { get; }
        public Command SelectMixtoCommand { get; }
        /// <summary>
        /// Created only at the last step; other steps leave it null, like the commands they do not
        /// use.
        /// </summary>
        public Command ReloadCommand { get; }

        public GroupsViewModel(int step, Guid genreId, Guid categoryId, string category, string genreName, Guid circuitId,
            string image, string phase, string subphase, string points, string price, string date)
        {
            _circuitId = circuitId;
            Image = image;
            Phase = phase;
            Subphase = subphase;
            Points = points;
            Price = price;
            Date = date;

            // The loads below are async void, so the constructor returns before any data arrives.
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
                LoadData(genreId);
            }
            else
            {
                ReloadCommand = new Command<object>(Reload);
                SubTitle = genreName + ", " + category;
                _genreId = genreId;
                _categoryId = categoryId;
                LoadDataDetail(genreId, categoryId);
            }
        }

        /// <summary>
        /// Re-runs the group load with the ids saved by the constructor, replacing the list.
        /// </summary>
        public void Reload(object obj)
        {
            LoadDataDetail(_genreId, _categoryId);
        }
        /// <summary>
        /// Expects the tapped Category; sends genre id, category name, genre name, category Id,
        /// circuit id, then image, phase, subphase, price, points and date, in that order.
        /// </summary>
        public async void SelectDetail(object obj)
        {
            var item = obj as Category;
            await Shell.Current.GoToAsync("S3GroupsPage?data=" + _genreId.ToString() + "," + item.Name + "," + _genreName + "," + item.Id.ToString()
                + "," + _circuitId.ToString() + "," + Image + "," + Phase + "," + Subphase + "," + Price + "," + Points + "," + Date);
        }
        /// <summary>
        /// Each genre command sends a fixed genre id and name, the circuit id and the carried
        /// strings.
        /// </summary>
        public async void SelectVaronil(object obj)
        {
            await Shell.Current.GoToAsync("S2GroupsPage?data=60C34C1C-7DA2-49A1-9DAB-6FE3DFB782BD" + ",Varonil," + _circuitId.ToString()
                + "," + Image + "," + Phase + "," + Subphase + "," + Price + "," + Points + "," + Date);
        }
        public async void SelectFemenil(object obj)
        {
            await Shell.Current.GoToAsync("S2GroupsPage?data=91233E98-9E44-468D-9339-11B3AF3A27DE" + ",Femenil," + _circuitId.ToString()
                + "," + Image + "," + Phase + "," + Subphase + "," + Price + "," + Points + "," + Date);
        }
        public async void SelectMixto(object obj)
        {
            await Shell.Current.GoToAsync("S2GroupsPage?data=94D7C85D-FDBF-4999-85B1-5621139AEB75" + ",Mixto," + _circuitId.ToString()
                + "," + Image + "," + Phase + "," + Subphase + "," + Price + "," + Points + "," + Date);
        }

        public async void LoadData(Guid genreId)
        {
            // Reset before the request so the bound list starts empty and fills item by item; the
            // loader popup is removed after success or after the error message.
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
                await PopupNavigation.Instance.PushAsync(new MessagePage(result.Errors.First()));
            }
            await PopupNavigation.Instance.RemovePageAsync(loadingPage);
        }

        public async void LoadDataDetail(Guid genreId, Guid categoryId)
        {
            // Groups are built in a local collection and assigned to GroupsList once at the end,
            // so the view gets one property change instead of one per group; GroupsList is emptied
            // first so stale groups vanish during the request.
            var groups = new ObservableCollection<GroupsInfo>();
            GroupsList = new ObservableCollection<GroupsInfo>();
            IsRefreshing = true;

            var svc = new ProxyWebApi();
            // The circuit id comes from the field set in the constructor, not from the arguments.
            ResponseResultWithValue<List<GroupsResponse>> result = await svc.GetGroupsV2(genreId, categoryId, _circuitId);
            if (result.Success)
            {
                result.Value.ForEach(p =>
                {
                    List<GetGroupEquipsResponse2> matches = new List<GetGroupEquipsResponse2>();
                    // Match numbers restart at 1 for each group because indx is declared inside
                    // the per-group lambda.
                    int indx = 1;
                    p.GroupData.ForEach(i =>
                    {
                        // Winner 0 is treated as undecided: both game counts show "-" and both
                        // sides stay Black; Winner 1 or 2 turns that side Green, so Winner 2 gives
                        // BackgroundColor1 Black and BackgroundColor2 Green.
                        matches.Add(new GetGroupEquipsResponse2()
                        {
                            Match = indx.ToString(),
                            EquipNumber1 = i.EquipNumber1,
                            EquipNumber2 = i.EquipNumber2,
                            Estatus = i.Estatus,
                            Games1 = i.Winner == 0 ? "-" : i.Games1,
                            Games2 = i.Winner == 0 ? "-" : i.Games2,
                            Player1 = i.Player1,
                            Player2 = i.Player2,
                            Winner = i.Winner,
                            BackgroundColor1 = i.Winner == 0 ? "Black" : i.Winner == 1 ? "Green" : "Black",
                            BackgroundColor2 = i.Winner == 0 ? "Black" : i.Winner == 2 ? "Green" : "Black",
                        });
                        indx++;
                    });
                    groups.Add(new GroupsInfo(p.Name, matches));
                });
                GroupsList = groups;
                IsRefreshing = false;
            }
            else
            {
                // IsRefreshing is cleared before the error popup is awaited, so the flag drops
                // before the message is shown.
                IsRefreshing = false;
                await PopupNavigation.Instance.PushAsync(new MessagePage(result.Errors.First()));
            }
        }
    }
}
