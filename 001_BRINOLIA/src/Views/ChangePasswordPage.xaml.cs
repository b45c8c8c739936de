/*
 * Xamarin.Forms page whose compiled XAML binds to a RecoveryPasswordViewModel built from the two
 * given identifiers.
 */
using System;
using BRINOLIA.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : ContentPage
    {
        public ChangePasswordPage(Guid id, Guid userId)
        {
            InitializeComponent();
            // Both Guids reach the view model unchanged, after the constant 1.
            BindingContext = new RecoveryPasswordViewModel(1, id, userId);
        }
    }
}
