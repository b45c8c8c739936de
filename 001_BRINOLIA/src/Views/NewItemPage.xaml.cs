/*
 * Code-behind for a page that builds its XAML layout and binds it to a new NewItemViewModel.
 */
using BRINOLIA.Models;
using BRINOLIA.ViewModels;
using Xamarin.Forms;

namespace BRINOLIA.Views
{
    public partial class NewItemPage : ContentPage
    {
        public Item Item { get; set; }

        public NewItemPage()
        {
            InitializeComponent();

            BindingContext = new NewItemViewModel();
        }
    }
}
