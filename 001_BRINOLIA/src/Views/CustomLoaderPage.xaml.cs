/*
 * Defines a popup page from the Rg.Plugins.Popup library, with content built from its XAML markup.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomLoaderPage : PopupPage
    {
        public CustomLoaderPage()
        {
            // Loads the XAML-declared content.
            InitializeComponent();
        }
    }
}
