/*
 * Builds the page's binding context from the "data" navigation query value by unescaping it,
 * splitting it on commas and passing the fields by position into an InscriptionsViewModel created
 * with 2.
 */
using System;
using BRINOLIA.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [QueryProperty("Data", "data")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class S2InscriptionsPage : ContentPage
    {
        public string Data
        {
            set
            {
                // At least ten fields are needed, or indexing throws; fields 0, 2 and 3 must parse
                // as Guids, and a comma inside any field shifts every later position.
                string[] val = Uri.UnescapeDataString(value).Split(',');
                // The Guid arguments are ordered field 2, then 0, then 3, not in field order.
                this.BindingContext = new InscriptionsViewModel(2, Guid.Parse(val[2]), Guid.Parse(val[0]), Guid.Parse(val[3]), string.Empty, val[1], Guid.Empty, val[4], val[5], val[6], val[7], val[8], val[9], null);
            }
        }

        public S2InscriptionsPage()
        {
            InitializeComponent();
        }
    }
}
