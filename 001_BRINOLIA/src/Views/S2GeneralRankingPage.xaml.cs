/*
 * Shell navigation page that turns the "data" query value into its ranking view model and title.
 */
using BRINOLIA.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty(nameof(Data), "data")]
    public partial class S2GeneralRankingPage : ContentPage
    {
        public string Data
        {
            set
            {
                // Expects nine or more comma-separated fields, and fewer makes the indexing below
                // throw.
                string[] values = System.Uri.UnescapeDataString(value).Split(',');
                // Fields 0 and 2 must be valid Guids.
                BindingContext = new GeneralRankingViewModel(1, System.Guid.Parse(values[0]), string.Empty, values[1], new System.Guid(values[2]), values[3], values[4], values[5], values[7], values[6], values[8]);
                Title = "Ranking " + values[4];
            }
        }
        public S2GeneralRankingPage()
        {
            InitializeComponent();
        }
    }
}
