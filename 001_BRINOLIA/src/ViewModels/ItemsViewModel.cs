/*
 * Backs an item list page and drives Shell navigation from it. Selecting or tapping an item routes
 * to the detail page with that item's Id in the query, and the add command routes to the new-item
 * page.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using BRINOLIA.Models;
using BRINOLIA.Views;
using System.Collections.ObjectModel;

namespace BRINOLIA.ViewModels
{
    public class ItemsViewModel : BaseViewModel
    {
        public ObservableCollection<Item> Items { get; }
        public Command LoadItemsCommand { get; }
        public Command AddItemCommand { get; }
        public Command<Item> ItemTapped { get; }

        public ItemsViewModel()
        {
            Items = new ObservableCollection<Item>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
            ItemTapped = new Command<Item>(OnItemSelected);

            AddItemCommand = new Command(OnAddItem);
        }

        /// <summary>
        /// IsBusy is cleared in finally, so the busy state resets even when the body throws.
        /// </summary>
        async Task ExecuteLoadItemsCommand()
        {
            IsBusy = true;

            try
            {

            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Clearing SelectedItem goes through its setter, and OnItemSelected ignores null, so this
        /// resets the selection without navigating.
        /// </summary>
        public void OnAppearing()
        {
            IsBusy = true;
            SelectedItem = null;
        }

        private Item _selectedItem;

        public Item SelectedItem
        {
            get => _selectedItem;
            set
            {
                SetProperty(ref _selectedItem, value);
                OnItemSelected(value);
            }
        }

        private async void OnAddItem(object obj)
        {
            await Shell.Current.GoToAsync(nameof(NewItemPage));
        }

        /// <summary>
        /// The query key is ItemDetailViewModel.ItemId, which matches that class's QueryProperty,
        /// so an item with Id "42" reaches its ItemId setter as "42".
        /// </summary>
        async void OnItemSelected(Item item)
        {
            if (item == null)
                return;

            // This will push the ItemDetailPage onto the navigation stack
            await Shell.Current.GoToAsync($"{nameof(ItemDetailPage)}?{nameof(ItemDetailViewModel.ItemId)}={item.Id}");
        }
    }
}
