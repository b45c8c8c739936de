/*
 * Receives the "data" navigation query value, unescapes it, splits it on commas and binds the page
 * to a VsViewModel built from those fields.
 */
using BRINOLIA.ViewModels;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [QueryProperty(nameof(S2VsPage.Data), "data")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class S2VsPage : ContentPage
    {
        public string Data
        {
            set
            {
                // The value needs at least nine comma-separated fields or indexing throws, and
                // fields 0 and 2 must parse as GUIDs.
                var data = Uri.UnescapeDataString(value).Split(',');               
                // Field 7 is passed before field 6.
                BindingContext = new VsViewModel(1, Guid.Parse(data[0]), Guid.Empty, string.Empty,
                    data[1], new Guid(data[2]), data[3], data[4], data[5],
                    data[7], data[6], data[8]);
            }
        }
        public S2VsPage()
        {
            InitializeComponent();                               
        }        
    }
}
