/*
 * Holds the text fields for one item's detail page and takes the item's id from Shell navigation.
 * The QueryProperty attribute copies the ItemId query parameter into the ItemId property, whose
 * setter stores it and then passes the same value to LoadItemId.
 */
using Xamarin.Forms;

using BRINOLIA.Models;

namespace BRINOLIA.ViewModels
{
    [QueryProperty(nameof(ItemId), nameof(ItemId))]
    public class ItemDetailViewModel : BaseViewModel
    {
        private string itemId;
        private string text;
        private string description;
        public string Id { get; set; }

        public string Text
        {
            get => text;
            set => SetProperty(ref text, value);
        }

        public string Description
        {
            get => description;
            set => SetProperty(ref description, value);
        }

        public string ItemId
        {
            get
            {
                return itemId;
            }
            set
            {
                itemId = value;
                LoadItemId(value);
            }
        }

        public async void LoadItemId(string itemId)
        {

        }
    }
}
