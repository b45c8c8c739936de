using BRINOLIA.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPhase6Page : ContentPage
    {
        public MenuPhase6Page()
        {
            // Builds the elements declared in the compiled XAML; they inherit the binding context
            // set below.
            InitializeComponent();

            // Each page instance gets its own view model, constructed with 6.
            this.BindingContext = new MainPhaseMenuViewModel(6);
        }
    }
}
