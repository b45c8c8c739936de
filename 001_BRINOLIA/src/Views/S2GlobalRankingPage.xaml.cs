/*
 * Page whose binding context comes from the "data" navigation query value, which is decoded into a
 * ranking view model on each assignment.
 */
using BRINOLIA.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{

    [QueryProperty(nameof(Data), "data")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class S2GlobalRankingPage : ContentPage
    {

        public string Data { 
            set {
                // The first comma-separated part must parse as a Guid and a second part must
                // exist, otherwise parsing or indexing throws.
                string[] values = Uri.UnescapeDataString(value).Split(',');
                // Each assignment replaces the binding context with a new view model.
                this.BindingContext = new GlobalRankingViewModel(1, Guid.Parse(values[0]), string.Empty, values[1], Guid.Empty);
            }
        }

        public S2GlobalRankingPage()
        {
            InitializeComponent();
        }
    }
}
