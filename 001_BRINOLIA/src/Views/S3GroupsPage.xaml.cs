/*
 * Builds the page's GroupsViewModel from the URL-escaped, comma-separated "data" query value
 * passed on navigation.
 */
using System;
using BRINOLIA.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [QueryProperty("Data", "data")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class S3GroupsPage : ContentPage
    {
        public string Data
        {
            set
            {
                var values = Uri.UnescapeDataString(value).Split(',');
                // Needs at least eleven fields, with fields 0, 3 and 4 parseable as Guids; field 9
                // is passed before field 8.
                BindingContext = new GroupsViewModel(2, Guid.Parse(values[0]), Guid.Parse(values[3]), values[1], values[2], new Guid(values[4]), values[5], values[6], values[7], values[9], values[8], values[10]);
            }
        }
        public S3GroupsPage()
        {
            InitializeComponent();
        }
    }
}
