/*
 * Ranking page that takes the Shell "data" query value, unescapes and splits it on commas, and
 * builds a GlobalRankingViewModel from the parts as its binding context.
 */
using System;
using BRINOLIA.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [QueryProperty("Data", "data")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class S3GlobalRankingPage : ContentPage
    {
        public string Data
        {
            set
            {

                // At least four parts are needed, and parts 0 and 3 must be Guids, or the setter
                // throws.
                var data = Uri.UnescapeDataString(value).Split(',');
                BindingContext = new GlobalRankingViewModel(2,Guid.Parse(data[0]),data[1], data[2], Guid.Parse(data[3]));

            }
        }

        public S3GlobalRankingPage()
        {
            InitializeComponent();
        }


    }
}
