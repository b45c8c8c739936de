/*
 * Shows the given text in a popup page, binding its XAML to a view model built from that text.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagePage : PopupPage
    {
        public MessagePage(string message)
        {
            InitializeComponent();
            // Each page instance gets its own view model for the message passed in.
            BindingContext = new ViewModels.MessageViewModel(message);
        }
    }
}
