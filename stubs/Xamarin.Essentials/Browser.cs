// Stand-in for Xamarin.Essentials' Browser: there is no browser here, so the address is printed
// and kept in Opened, where the host and the tests read it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }

    public enum BrowserTitleMode
    {
        Default,
        Show,
        Hide
    }

    public class BrowserLaunchOptions
    {
        public BrowserLaunchMode LaunchMode { get; set; }
        public BrowserTitleMode TitleMode { get; set; }
        public Color? PreferredToolbarColor { get; set; }
        public Color? PreferredControlColor { get; set; }
    }

    public static class Browser
    {
        static readonly List<string> opened = new List<string>();

        /// <summary>
        /// Every address opened, oldest first.
        /// </summary>
        public static IReadOnlyList<string> Opened
        {
            get { lock (opened) return opened.ToArray(); }
        }

        public static Task OpenAsync(string uri) => OpenAsync(uri, new BrowserLaunchOptions());

        public static Task OpenAsync(string uri, BrowserLaunchOptions options)
        {
            lock (opened) opened.Add(uri);
            Console.WriteLine($"[browser] {options.LaunchMode}: {uri}");
            return Task.CompletedTask;
        }
    }
}
