/*
 * Shows a Xamarin.Forms page whose XAML controls bind to a new RecoveryPasswordViewModel built
 * with zero and two empty GUIDs.
 */
using BRINOLIA.Controls;
using BRINOLIA.ViewModels;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class S1RecoveryPasswordPage : ContentPage
    {
        public S1RecoveryPasswordPage()
        {
            // Creates the controls declared in the page's XAML, which the XamlCompilation
            // attribute compiles at build time.
            InitializeComponent();
            BindingContext = new RecoveryPasswordViewModel(0, Guid.Empty, Guid.Empty);
        }
    }
}
