/*
 * Shows a compiled-XAML page and binds it to a new UserInfoViewModel created with zero, two empty
 * GUIDs and two empty strings.
 */
using BRINOLIA.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class S1UserInfoPage : ContentPage
    {
        public S1UserInfoPage()
        {
            InitializeComponent();

            BindingContext = new UserInfoViewModel(0, Guid.Empty, Guid.Empty, string.Empty, string.Empty);
        }
    }
}
