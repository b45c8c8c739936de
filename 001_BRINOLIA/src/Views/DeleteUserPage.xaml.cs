/*
 * Asks the user to confirm deleting their account, shows a loading popup, and calls the web API
 * with the stored user id. It then shows the result in a message popup and, on success, replaces
 * the main page with the login page.
 */
using BRINOLIA.DataHelpers;
using BRINOLIA.Helpers;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeleteUserPage : ContentPage
    {
        public DeleteUserPage()
        {
            InitializeComponent();
        }

        async void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            var confirm = await this.DisplayAlert("Eliminación?", "Esta seguro que desea eliminar el usuario de la aplicación?", "Si", "No");
            if (confirm)
            {
                CustomLoaderPage loadingPage = new CustomLoaderPage();
                await PopupNavigation.Instance.PushAsync(loadingPage);
                // If no id was stored, the empty Guid string is the default, so that value is
                // parsed and sent.
                var userId = Preferences.Get("UserId", Guid.Empty.ToString());

                var apiServices = new ProxyWebApi();
                ResponseResult response = await apiServices.DeleteUser(new Guid(userId));

                if (response.Success)
                {
                    await PopupNavigation.Instance.PushAsync(new MessagePage("Usuario eliminado satisfactoriamente."));
                    Application.Current.MainPage = new LoginPage();
                }
                else
                {
                    // Only the first error message is shown.
                    await PopupNavigation.Instance.PushAsync(new MessagePage(response.Errors.First()));
                }
                // The loader is removed by reference rather than popped because the message popup
                // now sits above it and must stay visible.
                await PopupNavigation.Instance.RemovePageAsync(loadingPage);
            }
        }
    }
}
