using BRINOLIA.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [QueryProperty(nameof(Data), "data")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class S3InscriptionsPage : ContentPage
    {
        public string Data
        {
            set
            {
                // The value arrives URL-escaped from Shell navigation and holds at least eleven
                // comma-separated fields; fewer fields throw, and a comma inside any field shifts
                // the rest.
                string[] Data = Uri.UnescapeDataString(value).Split(',');
                // Field order differs from argument order: indices 4, 0 and 3 must parse as Guids.
                BindingContext = new InscriptionsViewModel(3, Guid.Parse(Data[4]), Guid.Parse(Data[0]), Guid.Parse(Data[3]), Data[1], Data[2], Guid.Empty, Data[5], Data[6], Data[7], Data[8], Data[9], Data[10], this);
            }
        }

        public S3InscriptionsPage()
        {
            InitializeComponent();
        }
    }
}
