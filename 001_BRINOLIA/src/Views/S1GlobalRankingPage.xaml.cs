/*
 * Builds the page from its compiled XAML layout and binds it to a new GlobalRankingViewModel.
 */
using BRINOLIA.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class S1GlobalRankingPage : ContentPage
    {
        public S1GlobalRankingPage()
        {
            InitializeComponent();
            // Each page instance gets its own view model, built from zero, two empty Guids and two
            // empty strings.
            BindingContext = new GlobalRankingViewModel(0, Guid.Empty, string.Empty, string.Empty, Guid.Empty);
        }
    }
}
