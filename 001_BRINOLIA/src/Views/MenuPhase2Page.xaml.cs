/*
 * Loads the page's compiled XAML layout, then sets its binding context to a MainPhaseMenuViewModel
 * constructed with the argument 2.
 */
using BRINOLIA.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPhase2Page : ContentPage
    {
        public MenuPhase2Page()
        {
            InitializeComponent();
            BindingContext = new MainPhaseMenuViewModel(2);
        }
    }
}
