/*
 * Loads a list of upcoming steps from the web API into NextStepList, both on construction and on
 * Reload. Each load swaps in a new empty collection and shows a loading popup. It then copies Name
 * and DateRange from each returned entry, or shows the first error in a message popup when the
 * call fails.
 */
using BRINOLIA.DataHelpers;
using BRINOLIA.Helpers;
using BRINOLIA.Models;
using BRINOLIA.Views;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.ViewModels
{
    public class NextStepsViewModel : BaseViewModel, INotifyPropertyChanged
    {
        private ObservableCollection<NextSteps> _nextStepList;

        public ObservableCollection<NextSteps> NextStepList
        {
            get => _nextStepList;
            set
            {
                _nextStepList = value;
                OnPropertyChanged(nameof(NextStepList));
            }
        }
        private bool _isRefreshing;

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                _isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        public NextStepsViewModel()
        {
            // LoadData is async void and not awaited, so the list fills after the constructor
            // returns.
            LoadData();
        }

        public void Reload(object obj)
        {
            LoadData();
        }



        public async void LoadData()
        {
            // The collection is replaced before the await, so the bound list empties as soon as a
            // load starts instead of showing old entries.
            NextStepList = new ObservableCollection<NextSteps>();
            CustomLoaderPage loadingPage = new CustomLoaderPage();
            await PopupNavigation.Instance.PushAsync(loadingPage, true);

            ProxyWebApi proxyWebApi = new ProxyWebApi();
            var response = await proxyWebApi.NextSteps();
            if (response.Success)
            {
                response.Value.ForEach((p) =>
                {
                    NextStepList.Add(new NextSteps() { Name = p.Name, DateRange = p.DateRange });
                });
            }
            else
            {
                await PopupNavigation.Instance.PushAsync(new MessagePage(response.Errors.First()), true);
            }
            // The loader is removed by reference, so an error popup pushed above it stays on
            // screen.
            await PopupNavigation.Instance.RemovePageAsync(loadingPage, true);
        }
    }
}
