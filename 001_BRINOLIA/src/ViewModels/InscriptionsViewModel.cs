/*
 * Runs a stepped tournament registration flow in which the step number passed to the constructor
 * decides which commands exist and what gets loaded. Steps 0 to 2 move forward through Shell
 * routes, carrying the ids and display strings in one comma-separated "data" query value. Step 2
 * loads the categories for a genre. Step 3 loads the tournament, the user's payment status and the
 * available couples, then pays through a web URL opened in the browser. Each server call is
 * wrapped in a loader popup that is pushed first and removed afterward, and a failed result shows
 * its first error in a MessagePage.
 */
using BRINOLIA.DataHelpers;
using BRINOLIA.Models;
using BRINOLIA.Views;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using BRINOLIA.Helpers;

namespace BRINOLIA.ViewModels
{
    /// <summary>
    /// One instance serves one step, so only the commands created for that step in the constructor
    /// are non-null, and bindings to the others get null.
    /// </summary>
    public class InscriptionsViewModel : BaseViewModel, INotifyPropertyChanged
    {
        private ObservableCollection<Payment> _paymentList;
        public ObservableCollection<Payment> PaymentList
        {
            get => _paymentList;
            set { _paymentList = value; OnPropertyChanged(nameof(PaymentList)); }
        }
        private ObservableCollection<Category> _categoryList;
        public ObservableCollection<Category> CategoryList
        {
            get => _categoryList;
            set { _categoryList = value; OnPropertyChanged(nameof(CategoryList)); }
        }
        /// <summary>
        /// Filled in step 3 by LoadTournamentInfo with copies of the server's couple rows; the
        /// user's pick lands in CoupleSelected through SelectCoupleCommand.
        /// </summary>
        private ObservableCollection<GetCoupleData> _getCoupleData;
        public ObservableCollection<GetCoupleData> GetCoupleData
        {
            get => _getCoupleData;
            set { _getCoupleData = value; OnPropertyChanged(nameof(GetCoupleData)); }
        }

        /// <summary>
        /// ProcessPayment branches on this value: null pays without a partner and sends Guid.Empty,
        /// while a selection sends its EquipId and names it in the confirmation.
        /// </summary>
        private GetCoupleData _coupleSelected;
        public GetCoupleData CoupleSelected
        {
            get => _coupleSelected;
            set { _coupleSelected = value; OnPropertyChanged(nameof(CoupleSelected)); }
        }

        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set { _isRefreshing = value; OnPropertyChanged(nameof(IsRefreshing)); }
        }

        /// <summary>
        /// Set to true at the end of every constructor path, and nothing else in this class changes
        /// it.
        /// </summary>
        public bool _isPaymentEnabled;
        public bool IsPaymentEnabled
        {
            get => _isPaymentEnabled;
            set { _isPaymentEnabled = value; OnPropertyChanged(nameof(IsPaymentEnabled)); }
        }

        private String _subtitle;
        public String SubTitle
        {
            get => _subtitle;
            set { _subtitle = value; OnPropertyChanged(nameof(SubTitle)); }
        }

        private String _image;
        public String Image
        {
            get => _image;
            set { _image = value; OnPropertyChanged(nameof(Image)); }
        }
        private String _subPhase;
        public String Subphase
        {
            get => _subPhase;
            set { _subPhase = value; OnPropertyChanged(nameof(Subphase)); }
        }
        private String _phase;
        public String Phase
        {
            get => _phase;
            set { _phase = value; OnPropertyChanged(nameof(Phase)); }
        }
        private String _points;
        public String Points
        {
            get => _points;
            set { _points = value; OnPropertyChanged(nameof(Points)); }
        }
        private String _price;
        public String Price
        {
            get => _price;
            set { _price = value; OnPropertyChanged(nameof(Price)); }
        }
        private String _date;
        public String Date
        {
            get => _date;
            set { _date = value; OnPropertyChanged(nameof(Date)); }
        }
        private GetTournamentInfo _getTournamentInfo;
        public GetTournamentInfo GetTournamentInfo
        {
            get => _getTournamentInfo;
            set { _getTournamentInfo = value; OnPropertyChanged(nameof(GetTournamentInfo)); }
        }

        /// <summary>
        /// Assigned only in LoadTournamentInfo, which only step 3 calls, so SelectProcessCommand
        /// already exists when this setter calls ChangeCanExecute on it.
        /// </summary>
        private GetPaymentInfo _getPaymentInfo;
        public GetPaymentInfo GetPaymentInfo
        {
            get => _getPaymentInfo;
            // ChangeCanExecute makes the bound payment control ask GoToPaymentAllowed again, so it
            // turns on once the unpaid status has loaded.
            set { _getPaymentInfo = value; OnPropertyChanged(nameof(GetPaymentInfo)); SelectProcessCommand.ChangeCanExecute(); }
        }

        /// <summary>
        /// Returns false while the payment info is still null, so the payment command stays
        /// disabled until the server has answered and the registration is still unpaid.
        /// </summary>
        public bool GoToPaymentAllowed(object obj)
        {
            return GetPaymentInfo != null && !GetPaymentInfo.IsPaid;
        }

        /// <summary>
        /// These ids are kept so the navigation methods can pass them on to the next step's page.
        /// </summary>
        private Guid _circuitId;
        private Guid _genreId;
        private Guid _categoryId;

        /// <summary>
        /// Set from the constructor in step 3, then replaced by the server's tournament Id when
        /// GetTournamentInfo succeeds.
        /// </summary>
        private Guid _tournamentId;

        public Command SelectCommand { get; }
        public Command SelectProcessCommand { get; }
        public Command GoToFirstStepCommand { get; set; }
        public Command SelectCoupleCommand { get; }
        public Command SelectVaronilCommand { get; }
        public Command SelectFemenilCommand { get; }
        public Command SelectMixtoCommand { get; }

        private string _categoryName;
        private string _genreName;

        bool _isFree = false;
        /// <summary>
        /// The display strings are stored for every step so they can be passed forward in later
        /// routes. A step value outside 0 to 3 creates no commands and loads nothing.
        /// </summary>
        public InscriptionsViewModel(int step, Guid circuitId, Guid genreId, Guid categoryId, string category,
            string genreName, Guid tournamentId, string price, string date, string image, string phase, string subphase, string points, Page page = null)
        {
            Image = image;
            Phase = phase;
            Subphase = subphase;
            Points = points;
            Price = price;
            Date = date;
            _circuitId = circuitId;
            if (step == 0)
            {
                this.GoToFirstStepCommand = new Command(GoToFirstStep);
            }
            else if (step == 1)
            {
                SelectVaronilCommand = new Command(SelectVaronil);
                SelectFemenilCommand = new Command(SelectFemenil);
                SelectMixtoCommand = new Command(SelectMixto);
            }
            else if (step == 2)
            {
                SubTitle = genreName;
                SelectCommand = new Command(SelectDetail);
                _genreId = genreId;
                _categoryId = categoryId;
                _genreName = genreName;
                _categoryName = category;

                // LoadData is async void and is not awaited, so the constructor returns first and
                // CategoryList fills in later through change notifications.
                LoadData(genreId);
            }
            else if (step == 3)
            {
                SubTitle = genreName + ", " + category;
                _genreId = genreId;
                _categoryId = categoryId;
                _genreName = genreName;
                _categoryName = category;

                _tournamentId = tournamentId;
                _price = price;
                // The page is kept because ProcessPayment needs it to show its confirmation
                // dialogs, and only step 3 stores it.
                _page = page;
                SelectCoupleCommand = new Command(SelectCouple);
                SelectProcessCommand = new Command(ProcessPayment, GoToPaymentAllowed);
                // This runs without being awaited as well, so the tournament, payment status and
                // couples arrive after the page has already bound to this instance.
                LoadTournamentInfo(circuitId, genreId, categoryId);
            }
            IsPaymentEnabled = true;
            
             // This assignment runs for every step, so the price text from the constructor is
             // always what ProcessPayment later converts.
             _price = price;
        }

        public void SelectCouple(object obj)
        {
            // The "as" cast yields null for any argument that is not a GetCoupleData, and that
            // null clears the current selection.
            var arg = obj as GetCoupleData;
             CoupleSelected = arg;
        }

        public async void GoToFirstStep(object obj)
        {
            // The argument's string form must be a GUID, or Guid.Parse throws FormatException.
            // Parsing and printing it again writes the route value in the standard hyphenated
            // form.
            Guid id = Guid.Parse(obj.ToString());
            await Shell.Current.GoToAsync($"S1InscriptionsPage?data={id.ToString()}");
            }

        public async void SelectDetail(object obj)
        {
            var category = obj as Category;
            // The route packs its values by position: genre id, category name, genre name,
            // category id, circuit id, price, date, image, phase, subphase and points. The
            // receiving page reads them in that same order.
            await Shell.Current.GoToAsync($"S3InscriptionsPage?data={_genreId.ToString()},{category.Name},{_genreName},{category.Id.ToString()}" +
                $",{_circuitId.ToString()},{Price},{Date},{Image},{Phase},{Subphase},{Points}");
        }

        public async void SelectVaronil(object obj)
        {
            // The route starts with a fixed GUID literal and the "Varonil" label, then adds the
            // circuit id, the category id and the display strings in the same order that the two
            // sibling methods use.
            await Shell.Current.GoToAsync($"S2InscriptionsPage?data=60C34C1C-7DA2-49A1-9DAB-6FE3DFB782BD,Varonil," +
                $"{_circuitId.ToString()},{_categoryId.ToString()},{Price},{Date},{Image},{Phase},{Subphase},{Points}");
        }

        public async void SelectFemenil(object obj)
        {
            // Built the same way as SelectVaronil, with its own GUID literal and the "Femenil"
            // label.
            await Shell.Current.GoToAsync($"S2InscriptionsPage?data=91233E98-9E44-468D-9339-11B3AF3A27DE,Femenil," +
                $"{_circuitId.ToString()},{_categoryId.ToString()},{Price},{Date},{Image},{Phase},{Subphase},{Points}");
        }

        public async void SelectMixto(object obj)
        {
            // Built the same way as SelectVaronil, with its own GUID literal and the "Mixto"
            // label.
            await Shell.Current.GoToAsync($"S2InscriptionsPage?data=94D7C85D-FDBF-4999-85B1-5621139AEB75,Mixto," +
                $"{_circuitId.ToString()},{_categoryId.ToString()},{Price},{Date},{Image},{Phase},{Subphase},{Points}");
        }
        /// <summary>
        /// Makes three calls in a chain: the tournament for the circuit, genre and category, then
        /// the user's payment status for that tournament, then the couples available in it. Each
        /// later call runs only when the one before it succeeded.
        /// </summary>
        public async void LoadTournamentInfo(Guid circuitId, Guid genreId, Guid categoryId)
        {
            // The loader stays on screen across all three calls and is removed once at the end.
            var loadingPage = new CustomLoaderPage();
                await PopupNavigation.Instance.PushAsync(loadingPage);

            var oData = new ProxyWebApi();
            var result = await oData.GetTournamentInfo(circuitId, genreId, categoryId);
            if (result.Success)
            {
                GetTournamentInfo = result.Value;
                // The later calls use the tournament id returned by the server, not the one passed
                // to the constructor.
                _tournamentId = result.Value.Id;

                // The user id comes from stored preferences, and Guid.Parse throws FormatException
                // unless the stored text is a GUID.
                var userId = Preferences.Get("UserId", String.Empty);
                var oPaymentInfo = new ProxyWebApi();
                var resultPaymentInfo = await oPaymentInfo.GetPaymentInfo(_tournamentId, Guid.Parse(userId));
                if (resultPaymentInfo.Success)
                {
                    GetPaymentInfo = resultPaymentInfo.Value;
                    // If the registration is already paid, the paid date is shown and Shell goes
                    // up three route levels, back to the page before the three inscription steps.
                    if (GetPaymentInfo.IsPaid)
                    {
                        await PopupNavigation.Instance.PushAsync(new MessagePage("El pago de la inscripción ya se realizó en la siguiente fecha: " + 
                            resultPaymentInfo.Value.PaidDate.ToString()));
                        await Shell.Current.GoToAsync("../../..");
                    }

                    var oCouples = new ProxyWebApi();
                    var resultCouples = await oCouples.GetCouplesAvailable(_tournamentId);
                    if (resultCouples.Success)
                    {
                        // The couples are built in a local collection and assigned once, so
                        // bindings receive a single PropertyChanged for the whole list instead of
                        // one change per item.
                        var couples = new ObservableCollection<GetCoupleData>();
                        resultCouples.Value.ForEach(p =>
                        {
                            couples.Add(new GetCoupleData()
                            {
                                EquipId = p.EquipId,
                                FullName = p.FullName,
                                UserName = p.UserName,
                            });
                        });
                        GetCoupleData = couples;
                    }
                    else
                    {
                        // Only the first error of a failed result is shown.
                        await PopupNavigation.Instance.PushAsync(new MessagePage(resultCouples.Errors.First()));
                    }
                }
                else
                {
                    await PopupNavigation.Instance.PushAsync(new MessagePage(resultPaymentInfo.Errors.First()));
                }
            }
            else
            {
                // If the tournament lookup fails, the error is shown and the flow goes back up
                // three levels, because there is nothing to register for.
                await PopupNavigation.Instance.PushAsync(new MessagePage(result.Errors.First()));
                await Shell.Current.GoToAsync("../../..");
            }

            // Because this is the last step, every branch that does not throw removes the loader,
            // including the ones that navigated away.
            await PopupNavigation.Instance.RemovePageAsync(loadingPage);
        }

        public async void LoadData(Guid genreId)
        {
            // A new empty collection is assigned before loading, so the bound list clears at once,
            // and each Add then shows up through ObservableCollection notifications.
            CategoryList = new ObservableCollection<Category>();
            //Loader
            var loadingPage = new CustomLoaderPage();
            await PopupNavigation.Instance.PushAsync(loadingPage);
            ProxyWebApi oData = new ProxyWebApi();
            var result = await oData.GetCategories(genreId);
            if (result.Success)
            {
                result.Value.ForEach(p =>
                {
                    CategoryList.Add(new Category()
                    {
                        Id = p.Id,
                        Name = p.Name,
                        GenreId = p.GenreId,
                    });
                });

            }
            else
            {
                await PopupNavigation.Instance.PushAsync(new MessagePage(result.Errors.First()));
            }

            // The loader is removed whether the categories loaded or an error popup was pushed.
            await PopupNavigation.Instance.RemovePageAsync(loadingPage);
        }

        public async void GetCouplesAvailable()
        {
            GetCoupleData = new ObservableCollection<GetCoupleData>();
            //Loader
            var loadingPage = new CustomLoaderPage();
            await PopupNavigation.Instance.PushAsync(loadingPage);

            await PopupNavigation.Instance.RemovePageAsync(loadingPage);
        }

        public async void GetPayment()
        {
            //Loader
            var loadingPage = new CustomLoaderPage();
            await PopupNavigation.Instance.PushAsync(loadingPage);

            var oData = new ProxyWebApi();

            await PopupNavigation.Instance.RemovePageAsync(loadingPage);
        }

        Page _page;
        /// <summary>
        /// Asks for confirmation, creates the payment with the converted price, the tournament, the
        /// user and an optional couple, then opens the returned URL and goes back three levels.
        /// Every branch removes the loader itself, because no shared cleanup runs at the end.
        /// </summary>
        public async void ProcessPayment(object obj)
        {
            //Loader
            var loadingPage = new CustomLoaderPage();
            await PopupNavigation.Instance.PushAsync(loadingPage);
            var oProxy = new ProxyWebApi();
            var userId = Preferences.Get("UserId", String.Empty);

            // The two branches differ only in the confirmation text and in the couple id they
            // send.
            if (CoupleSelected == null)
            {
                var confirmation = await _page.DisplayAlert("Confirmación?",
                    $"Esta seguro que desea realizar el pago sin seleccionar una pareja?",
                    "Si", "No");
                // If the user declines, the else branch only removes the loader, and no payment is
                // created.
                if(confirmation)
                {
                    // The price text drops its " MXN" suffix before conversion. For example, "500
                    // MXN" becomes "500", which becomes 500m. Convert.ToDecimal reads it in the
                    // invariant culture, and any other leftover text throws FormatException.
                    var response = await oProxy.CreatePaymentV2(Convert.ToDecimal(_price.Replace(" MXN", ""), CultureInfo.InvariantCulture), _tournamentId, Guid.Parse(userId), Guid.Empty);

                    if (response.Success) 
                    { 
                        //Gets the registration payment URL and will navigate to this URL.
                        string url = response.Value.Url;

                        // The loader is removed before the browser opens, so it does not stay over
                        // the page while the user pays.
                        await PopupNavigation.Instance.RemovePageAsync(loadingPage);
                        // SystemPreferred asks Xamarin.Essentials for the platform's in-app
                        // browser view where one is available. The await returns once the browser
                        // has been launched, not when the payment is done.
                        await Browser.OpenAsync(url, new BrowserLaunchOptions
                        {
                            LaunchMode = BrowserLaunchMode.SystemPreferred,
                            TitleMode = BrowserTitleMode.Show,
                            PreferredToolbarColor = Xamarin.Forms.Color.AliceBlue,
                            PreferredControlColor = Xamarin.Forms.Color.Violet
                        });

                        //Go back to inscriptions page
                        await Shell.Current.GoToAsync($"../../..");
                    }
                    else
                    {
                        await PopupNavigation.Instance.RemovePageAsync(loadingPage);
                        // When creating the payment fails, the loader is removed first so that the
                        // error popup is the one left on screen.
                        await PopupNavigation.Instance.PushAsync(new MessagePage(response.Errors.First()));
                    }
                }
                else
                {
                    await PopupNavigation.Instance.RemovePageAsync(loadingPage);
                }
            }
            else
            {
                // The confirmation names the selected partner by FullName.
                var confirmation = await _page.DisplayAlert("Confirmación?",
                    $"Esta seguro que desea realizar el pago seleccionando como pareja a {CoupleSelected.FullName}?",
                    "Si", "No");

                if(confirmation)
                {
                    // This is the same conversion as in the other branch, but the selected
                    // couple's EquipId is sent in place of Guid.Empty.
                    var response = await oProxy.CreatePaymentV2(Convert.ToDecimal(_price.Replace(" MXN", ""), CultureInfo.InvariantCulture), _tournamentId, Guid.Parse(userId), CoupleSelected.EquipId);

                    if (response.Success) 
                    {
                        //Gets the registration payment URL and will navigate to this URL.
                        string url = response.Value.Url;
                        
                        await PopupNavigation.Instance.RemovePageAsync(loadingPage);

                        // The browser options match the other branch, so both payment paths look
                        // the same to the user.
                        await Browser.OpenAsync(url, new BrowserLaunchOptions
                        {
                            LaunchMode = BrowserLaunchMode.SystemPreferred,
                            TitleMode = BrowserTitleMode.Show,
                            PreferredToolbarColor = Xamarin.Forms.Color.AliceBlue,
                            PreferredControlColor = Xamarin.Forms.Color.Violet
                        });

                        //Go back to inscriptions page
                        await Shell.Current.GoToAsync($"../../..");
                    }
                    else
                    {
                        // Same failure handling as in the other branch: remove the loader, then
                        // show the first error.
                        await PopupNavigation.Instance.RemovePageAsync(loadingPage);
                        await PopupNavigation.Instance.PushAsync(new MessagePage(response.Errors.First()));
                    }
                }
                else
                {
                    // Declining with a partner selected leaves CoupleSelected as it was, so the
                    // user can try again without picking the partner again.
                    await PopupNavigation.Instance.RemovePageAsync(loadingPage);
                }
            }
        }
    }
}
