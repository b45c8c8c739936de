/*
 * Turns the "data" query parameter from Shell navigation into the page's binding context by
 * unescaping it, splitting it on commas, and passing its fields to a new VsViewModel after a zero,
 * two empty GUIDs and two empty strings.
 */
using BRINOLIA.Models;
using BRINOLIA.ViewModels;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty("Data", "data")]
    public partial class S1VsPage : ContentPage
    {
        public string Data
        {
            set
            {
                string[] data = Uri.UnescapeDataString(value).Split(',');
                // The value needs at least seven comma-separated fields, and the first must parse
                // as a GUID. Otherwise the indexing or Guid.Parse throws. Field 5 is passed before
                // field 4.
                this.BindingContext = new VsViewModel(
                0,
                Guid.Empty,
                Guid.Empty,
                string.Empty,
                string.Empty,
                Guid.Parse(data[0]),
                data[1],
                data[2],
                data[3],
                data[5],
                data[4],
                data[6]
                );




            }
        }
        public S1VsPage()
        {
            InitializeComponent();
        }
    }
}
