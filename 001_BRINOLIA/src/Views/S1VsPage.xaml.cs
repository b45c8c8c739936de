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
                // The query value is percent-escaped, so it is unescaped before splitting; at
                // least seven comma-separated fields are needed, the first a Guid, or indexing or
                // Guid.Parse throws.
                string[] Tmp = Uri.UnescapeDataString(value).Split(',');
                // Fields 4 and 5 are passed swapped; this order is what the view model expects.
                this.BindingContext = new VsViewModel(
                0,
                Guid.Empty,
                Guid.Empty,
                string.Empty,
                string.Empty,
                Guid.Parse(Tmp[0]),
                Tmp[1],
                Tmp[2],
                Tmp[3],
                Tmp[5],
                Tmp[4],
                Tmp[6]
                );




            }
        }
        public S1VsPage()
        {
            InitializeComponent();
        }
    }
}
