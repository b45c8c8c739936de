/*
 * Code-behind for a page that builds its XAML layout, then points its calendarImage element at a
 * remote image that is cached locally.
 */
using System;
using Xamarin.Forms;

using Xamarin.Forms.Xaml;
using BRINOLIA.Services;
using Xamarin.Essentials;

namespace BRINOLIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NextStepsPage : ContentPage
    {
        public UriImageSource url;
        public NextStepsPage()
        {
            InitializeComponent();

            // This runs after InitializeComponent, which creates calendarImage. TimeSpan(5, 0, 0,
            // 0) keeps the cached image valid for five days before it is fetched again.
            calendarImage.Source = new UriImageSource
            {
                Uri = new Uri("https://calendar-host.example/calendario-gp.jpeg"),
                CachingEnabled = true,
                CacheValidity = new TimeSpan(5, 0, 0, 0)
            };
        }
    }
}
