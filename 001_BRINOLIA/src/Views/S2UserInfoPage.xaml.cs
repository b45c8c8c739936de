/*
 * Shell navigation fills the "data" query parameter, whose setter unescapes it, splits it on
 * commas and binds a new UserInfoViewModel with 1, two GUIDs and two strings.
 */
using BRINOLIA.Models;
using BRINOLIA.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [QueryProperty(nameof(Data), "data")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class S2UserInfoPage : ContentPage
    {
        public string Data
        {            
            set
            {
                // Needs at least four parts, the first two valid GUIDs; otherwise indexing or
                // Guid.Parse throws.
                var data = Uri.UnescapeDataString(value).Split(',');
                BindingContext = new UserInfoViewModel(1, Guid.Parse(data[0]), Guid.Parse(data[1]), data[2], data[3]);
            }            
        }
        public S2UserInfoPage()
        {
            InitializeComponent();
        }
    }
}
