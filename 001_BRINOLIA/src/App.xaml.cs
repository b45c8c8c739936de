/*
 * Loads the XAML of App, then sets a new LoginPage as the first page shown.
 */
using BRINOLIA.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            MainPage = new LoginPage();
        }
    }
}
