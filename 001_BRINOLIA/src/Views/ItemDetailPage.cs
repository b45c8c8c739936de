/*
 * A code-only page whose BindingContext is a new ItemDetailViewModel.
 */
using BRINOLIA.ViewModels;
using Xamarin.Forms;

namespace BRINOLIA.Views
{
    public class ItemDetailPage : ContentPage
    {
        public ItemDetailPage()
        {
            BindingContext = new ItemDetailViewModel();
        }
    }
}
