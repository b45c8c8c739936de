/*
 * Builds a Xamarin.Forms page from its compiled XAML and binds it to a new RegisterUserViewModel.
 */
using BRINOLIA.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterUserPage : ContentPage
    {
        public RegisterUserPage()
        {
            InitializeComponent();
            // Each page instance gets its own view model instance.
            BindingContext = new RegisterUserViewModel();
        }
    }
}
