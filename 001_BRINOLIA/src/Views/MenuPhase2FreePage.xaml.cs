/*
 * Displays a Xamarin.Forms page whose compiled XAML layout binds to a new MainPhaseMenuViewModel
 * created with the argument 5.
 */
using BRINOLIA.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPhase2FreePage : ContentPage
    {
        public MenuPhase2FreePage()
        {
            InitializeComponent();
            BindingContext = new BRINOLIA.ViewModels.MainPhaseMenuViewModel(5); 

        }
    }

}
