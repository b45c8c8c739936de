/*
 * Code-behind for a XAML page that loads its markup and binds it to a menu view model built with
 * the argument 1.
 */
using BRINOLIA.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPhase1Page : ContentPage
    {
        public MenuPhase1Page()
        {
            InitializeComponent();
            // Each page instance creates its own view model, so no state is shared between
            // instances.
            BindingContext = new MainPhaseMenuViewModel(1);
        }
    }
}
