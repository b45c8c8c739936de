using BRINOLIA.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [QueryProperty(nameof(Data), "data")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class S3VsPage : ContentPage
    {
        public string Data
        {
            set
            {
                // The Shell "data" value is URL-escaped and must hold at least 11 comma-separated
                // fields. A comma inside any field shifts every later index.
                string[] rivals = Uri.UnescapeDataString(value).Split(',');
                // Fields 0, 3 and 4 must parse as GUIDs or this throws. Field 9 is passed before
                // field 8.
                BindingContext = new VsViewModel(2, Guid.Parse(rivals[0]), Guid.Parse(rivals[3]), rivals[1], rivals[2], new Guid(rivals[4]), rivals[5], rivals[6], rivals[7], rivals[9], rivals[8], rivals[10]);
            }
        }
        public S3VsPage()
        {
            InitializeComponent();
        }
    }
}
