/*
 * Shell navigation passes a comma-separated "data" query value to the Data setter, which splits it
 * into fields, builds a GeneralRankingViewModel as the binding context and titles the page from
 * one field.
 */
using BRINOLIA.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty("Data", "data")]
    public partial class S3GeneralRankingPage : ContentPage
    {
        public string Data
        {
            set
            {
                // At least ten fields are needed, since indexes up to 9 are read; fewer throw
                // IndexOutOfRangeException.
                string[] data = Uri.UnescapeDataString(value).Split(',');
                // Fields 0 and 3 must be valid GUID text, or FormatException is thrown.
                this.BindingContext = new GeneralRankingViewModel(2, Guid.Parse(data[0]), data[1], data[2], new
                    Guid(data[3]), data[4], data[5], data[6], data[8], data[7], data[9]);
                Title = "Ranking " + data[5];
            }
        }

        public S3GeneralRankingPage()
        {
            InitializeComponent();
        }
    }
}
