/*
 * Xamarin.Forms page that loads its compiled XAML layout and binds it to a menu view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BRINOLIA.ViewModels;

namespace BRINOLIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPhase5Page : ContentPage
    {
        public MenuPhase5Page()
        {
            InitializeComponent();
            // The view model is built with the argument 5.
            this.BindingContext = new MainPhaseMenuViewModel(5);
        }
    }
}
