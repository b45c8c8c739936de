/*
 * Builds a ranking page from a comma-separated "data" query value, unescaping and splitting it
 * into the view model passed as the binding context, and titles the page from the third field.
 */
using System;
using BRINOLIA.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [QueryProperty(nameof(Data), "data")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class S1GeneralRankingPage : ContentPage
    {
        public string Data
        {
            set
            {
                // At least seven fields are required, or indexing throws, and the first must parse
                // as a Guid.
                var splitData = Uri.UnescapeDataString(value).Split(',');
                // Fields are passed in order except indexes 5 and 4, which are swapped.
                BindingContext = new GeneralRankingViewModel(
                    0,
                    Guid.Empty,
                    string.Empty,
                    string.Empty,
                    Guid.Parse(splitData[0]),
                    splitData[1],
                    splitData[2],
                    splitData[3],
                    splitData[5],
                    splitData[4],
                    splitData[6]);
                Title = "Ranking " + splitData[2];
            }
        }

        public S1GeneralRankingPage()
        {
			InitializeComponent();
        }
    }
}
