/*
 * Code-behind for a Xamarin.Forms page with compiled XAML that adds no behavior of its own.
 */
using BRINOLIA.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InscriptionsPage : ContentPage
    {
        public InscriptionsPage()
        {
            // Builds the controls declared in the page's XAML; without it the page shows nothing.
            InitializeComponent();
        }
    }
}
