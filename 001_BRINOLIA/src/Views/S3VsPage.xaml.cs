/*
 * Page that takes a comma-separated navigation query value, decodes it and builds its view model
 * from the fields.
 */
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
                // Unescaping comes before splitting, so an encoded comma inside a field also
                // splits it, and fewer than eleven fields throws below.
                string[] data = Uri.UnescapeDataString(value).Split(',');
                // Fields 0, 3 and 4 must be GUID text or parsing throws; field 9 is passed before
                // field 8.
                BindingContext = new VsViewModel(2, Guid.Parse(data[0]), Guid.Parse(data[3]), data[1], data[2], new Guid(data[4]), data[5], data[6], data[7], data[9], data[8], data[10]);
            }
        }
        public S3VsPage()
        {
            InitializeComponent();
        }
    }
}
