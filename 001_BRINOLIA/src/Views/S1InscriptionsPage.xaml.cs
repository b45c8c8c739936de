/*
 * Builds the page's binding context from a "data" navigation query value, creating an
 * InscriptionsViewModel from its comma-separated fields.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BRINOLIA.ViewModels;

namespace BRINOLIA.Views
{
    [QueryProperty(nameof(Data), "data")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class S1InscriptionsPage : ContentPage
    {
        public string Data
        {
            set
            {
                // The value must hold at least seven comma-separated fields, and the first must
                // parse as a Guid.
                var data = Uri.UnescapeDataString(value).Split(',');

                // Fields 1–6 fill the later string arguments, while the other slots get fixed
                // empty values.
                BindingContext = new InscriptionsViewModel(1, new Guid(data[0]), Guid.Empty, Guid.Empty, string.Empty, string.Empty, Guid.Empty, data[1], data[2], data[3], data[4], data[5], data[6], null);
            }
        }

        public S1InscriptionsPage ()
		{
			InitializeComponent ();
		}
	}
}
