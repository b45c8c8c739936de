/*
 * Loads the compiled XAML layout, then binds the page to a new view model built from the supplied
 * user id.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhoneVerificationPage : ContentPage
    {
        public PhoneVerificationPage (Guid userId)
        {
            InitializeComponent ();
            // Each page instance gets its own view model, tied to the user id passed in.
            BindingContext = new ViewModels.RegisterUserViewModel(userId);
        }
    }
}
