/*
 * Shell navigation sets Data from the "data" query parameter, building the GroupsViewModel that
 * becomes the page's binding context.
 */
using BRINOLIA.ViewModels;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using BRINOLIA.Models;

namespace BRINOLIA.Views
{
    [QueryProperty("Data", "data")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class S2GroupsPage : ContentPage
    {
        public string Data
        {
            set
            {
                // After unescaping, commas split the fields, so a comma inside a value shifts
                // every later index.
                string[] valores = Uri.UnescapeDataString(value).Split(',');

                // Needs nine fields, with fields 0 and 2 valid Guids, or this throws; field 7 is
                // passed before field 6.
                BindingContext = new GroupsViewModel(1,new Guid(valores[0]), Guid.Empty, string.Empty, valores[1], new Guid(valores[2]), valores[3], valores[4], valores[5], valores[7], valores[6], valores[8]);
            }
        }

        public S2GroupsPage()
        {
            InitializeComponent();
        }
    }
}
