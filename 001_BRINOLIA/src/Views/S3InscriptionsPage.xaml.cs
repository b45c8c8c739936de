/*
 * Builds the page's BindingContext from the "data" query value: Shell assigns Data, whose setter
 * unescapes and splits it, then creates an InscriptionsViewModel from the fields and this page.
 */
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
                // The value needs at least 11 comma-separated fields, or indexing throws. Fields
                // 0, 3 and 4 must parse as GUIDs. A comma inside any field shifts every later
                // field.
                string[] data = Uri.UnescapeDataString(value).Split(',');
                BindingContext = new InscriptionsViewModel(3, Guid.Parse(data[4]), Guid.Parse(data[0]), Guid.Parse(data[3]), data[1], data[2], Guid.Empty, data[5], data[6], data[7], data[8], data[9], data[10], this);
            }
        }

        public S3InscriptionsPage()
        {
            InitializeComponent();
        }
    }
}
