/*
 * Shows a XAML-compiled page whose bindings resolve against a new MainPhaseMenuViewModel,
 * constructed with argument 3 in the page constructor.
 */
using BRINOLIA.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPhase3Page : ContentPage
    {
        public MenuPhase3Page()
        {
            InitializeComponent();
            BindingContext = new MainPhaseMenuViewModel(3);
        }
    }
}
