/*
 * Drives a three-step browse of match groups for one circuit, with the step chosen by the
 * constructor. Step 0 offers three genre choices, each navigating to the second step with a fixed
 * genre id and label. Step 1 loads that genre's categories and navigates to the third step for the
 * tapped one. Any other step loads the groups and their matches for the genre, category and
 * circuit. The circuit id and the display strings Image, Phase, Subphase, Points, Price and Date
 * are taken at every step and put back into each route, so the next step receives them again.
 */
using BRINOLIA.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace BRINOLIA.ViewModels
{
    public class VsViewModel : BaseViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Every step stores the circuit id and display strings first, because the select methods
        /// rebuild routes from them. Commands exist only for the step that uses them: the three
        /// genre commands at step 0, SelectCommand at step 1, none otherwise. Steps 1 and above
        /// start their load from here without awaiting it.
        /// </summary>
        public VsViewModel(int step, Guid genreId, Guid categoryId, string category, string genreName, Guid circuitId, string image, string phase, string subphase, string points, string price, string date)
        {
            _circuitId = circuitId;
            Image = image;
            Phase = phase;
            Subphase = subphase;
            Points = points;
            Price = price;
            Date = date;

            if (step == 0)
            {
                SelectVaronilCommand = new Command(SelectVaronil);
                SelectFemenilCommand = new Command(SelectFemenil);
                SelectMixtoCommand = new Command(SelectMixto);
            }
            else if (step == 1)
            {
                SubTitle = genreName;
                SelectCommand = new Command(SelectDetail);
                _genreId = genreId;
                _genreName = genreName;
                LoadData(genreId);
            }
            else
            {
                // Example: genre name "X" and category "Y" give the SubTitle "X, Y".
                SubTitle = genreName + ", " + category;
                LoadDataDetail(genreId, categoryId);
            }
        }

        private ObservableCollection<GroupsInfo> _groupsList;
        public ObservableCollection<GroupsInfo> GroupsList
        {
            get => _groupsList;
            set
            {
                _groupsList = value;
                OnPropertyChanged(nameof(GroupsList));
            }
        }

        private ObservableCollection<Category> _categoryList;
        public ObservableCollection<Category> CategoryList
        {
            get => _categoryList;
            set
            {
                _categoryList = value;
                OnPropertyChanged(nameof(CategoryList));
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

        private string _image;
        public string Image
        {
            get => _image;
            set
            {
                _image = value;
                OnPropertyChanged(nameof(Image));
            }
        }

        private string _phase;
        public string Phase
        {
            get => _phase;
            set
            {
                _phase = value;
                OnPropertyChanged(nameof(Phase));
            }
        }

        private string _subPhase;
        public string Subphase
        {
            get => _subPhase;
            set
            {
                _subPhase = value;
                OnPropertyChanged(nameof(Subphase));
            }
        }

        private string _points;
        public string Points
        {
            get => _points;
            set
            {
                _points = value;
                OnPropertyChanged(nameof(Points));
            }
        }

        private string _price;
        public string Price
        {
            get => _price;
            set
            {
                _price = value;
                OnPropertyChanged(nameof(Price));
            }
        }

        private string _date;
        public string Date
        {
            get => _date;
            set
            {
                _date = value;
                OnPropertyChanged(nameof(Date));
            }
        }

        public Command SelectCommand { get; }
        public Command SelectVaronilCommand { get; }
        public Command SelectFemenilCommand { get; }
        public Command SelectMixtoCommand { get; }

        /// <summary>
        /// Expects a Category. The route values go in the order genre id, category name, genre
        /// name, category id, circuit id, Image, Phase, Subphase, Price, Points, Date. Price comes
        /// before Points here, the reverse of the constructor's parameter order.
        /// </summary>
        public async void SelectDetail(object obj)
        {
            Category item = obj as Category;
            await Shell.Current.GoToAsync($"S3VsPage?data={_genreId},{item.Name},{_genreName},{item.Id},{_circuitId},{Image},{Phase},{Subphase},{Price},{Points},{Date}");
        }

        /// <summary>
        /// The three genre commands differ only in the fixed GUID and label placed first in the
        /// route. The rest follows as circuit id, Image, Phase, Subphase, Price, Points, Date.
        /// </summary>
        public async void SelectVaronil(object obj)
        {
            await Shell.Current.GoToAsync($"S2VsPage?data=60C34C1C-7DA2-49A1-9DAB-6FE3DFB782BD,Varonil,{_circuitId},{Image},{Phase},{Subphase},{Price},{Points},{Date}");
        }

        public async void SelectFemenil(object obj)
        {
            await Shell.Current.GoToAsync($"S2VsPage?data=91233E98-9E44-468D-9339-11B3AF3A27DE,Femenil,{_circuitId},{Image},{Phase},{Subphase},{Price},{Points},{Date}");
        }

        public async void SelectMixto(object obj)
        {
            await Shell.Current.GoToAsync($"S2VsPage?data=94D7C85D-FDBF-4999-85B1-5621139AEB75,Mixto,{_circuitId},{Image},{Phase},{Subphase},{Price},{Points},{Date}");
        }

        /// <summary>
        /// Replaces CategoryList before the call so an earlier list disappears. It then adds one
        /// Category per returned row with its id, name and genre id; SelectDetail later reads the
        /// name and id from the tapped item.
        /// </summary>
        public async void LoadData(Guid genreId)
        {
            CategoryList = new ObservableCollection<Category>();

            Views.CustomLoaderPage loadingPage = new Views.CustomLoaderPage();
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(loadingPage);

            DataHelpers.ProxyWebApi webApi = new DataHelpers.ProxyWebApi();
            var result = await webApi.GetCategories(genreId);

            if (result.Success)
            {
                result.Value.ForEach((p) =>
                {
                    CategoryList.Add(new Category
                    {
                        Id = p.Id,
                        Name = p.Name,
                        GenreId = p.GenreId
                    });
                });
            }
            else
            {
                // On failure CategoryList stays empty and only the first error text is shown.
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new Views.MessagePage(result.Errors.First()));
            }

            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(loadingPage);
        }

        /// <summary>
        /// Set by the constructor: _genreId and _genreName only at step 1, where SelectDetail needs
        /// them, and _circuitId at every step.
        /// </summary>
        private Guid _genreId;
        private Guid _circuitId;
        private string _genreName;

        public async void LoadDataDetail(Guid genreId, Guid categoryId)
        {
            // Groups are built into their own collection and assigned to GroupsList once, so the
            // view gets a single change notification. On failure, GroupsList stays the empty
            // collection set on the next line.
            ObservableCollection<GroupsInfo> groups = new ObservableCollection<GroupsInfo>();
            GroupsList = new ObservableCollection<GroupsInfo>();

            Views.CustomLoaderPage loadingPage = new Views.CustomLoaderPage();
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(loadingPage);

            DataHelpers.ProxyWebApi webApi = new DataHelpers.ProxyWebApi();
            var result = await webApi.GetVsV2(genreId, categoryId, _circuitId);

            if (result.Success)
            {
                // Produces one GroupsInfo per returned group, named from p.Name and holding that
                // group's matches in the order received.
                result.Value.ForEach((p) =>
                {
                    List<GetGroupEquipsResponse2> matches = new List<GetGroupEquipsResponse2>();
                    // The counter is declared inside the outer lambda, so match numbers restart at
                    // 1 for each group. A group of three matches is labelled 1, 2, 3.
                    int indx = 1;
                    p.GroupData.ForEach((n) =>
                        {
                            // Winner 0 shows "-" for both scores, with both colors Black. Winner 1
                            // turns side 1 Green and Winner 2 turns side 2 Green. Any other value
                            // leaves both sides Black while still showing the scores. Example:
                            // Winner 2 with games 4 and 6 shows 4 and 6, with side 2 Green.
                            matches.Add(new GetGroupEquipsResponse2
                            {
                                Match = indx.ToString(),
                                EquipNumber1 = n.EquipNumber1,
                                EquipNumber2 = n.EquipNumber2,
                                Estatus = n.Estatus,
                                Games1 = n.Winner == 0 ? "-" : n.Games1,
                                Games2 = n.Winner == 0 ? "-" : n.Games2,
                                Player1 = n.Player1,
                                Player2 = n.Player2,
                                Winner = n.Winner,
                                BackgroundColor1 = n.Winner == 0 ? "Black": n.Winner == 1 ? "Green" : "Black",
                                BackgroundColor2 = n.Winner == 0 ? "Black" : n.Winner == 2 ? "Green" : "Black"
                            });
                            indx++;
                        });
                    groups.Add(new GroupsInfo(p.Name, matches));
                });
                GroupsList = groups;
            }
            else
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new Views.MessagePage(result.Errors.First()));
            }

            // The loader is removed on both paths, after any error message has been pushed.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(loadingPage);
        }
    }
}
