// Stand-in for the phone's start: creates the app on the host phone and prints each screen. A
// person at the console drives it: "tap TEXT" taps a button, "type N TEXT" fills entry N,
// "menu TITLE" picks a flyout entry, "si"/"no" (or any alert button) answers an alert.
using System;
using System.Linq;
using System.Threading;
using Xamarin.Forms;

namespace BRINOLIA.Host
{
    public static class Program
    {
        public static void Main()
        {
            Phone.Start();
            Console.WriteLine(Phone.Screen());
            Thread.Sleep(2500);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    Run(line.Trim());
                }
                catch (Exception ex)
                {
                    Console.WriteLine("! " + ex.Message);
                }
                Thread.Sleep(1500);
                Console.WriteLine(Phone.Screen());
            }
        }

        static void Run(string line)
        {
            var (verb, rest) = line.IndexOf(' ') is var i && i > 0 ? (line[..i], line[(i + 1)..]) : (line, "");
            Element screen = Phone.Popups.LastOrDefault() ?? (Element)Phone.CurrentPage;
            switch (verb)
            {
                case "tap":
                    var tappable = Phone.Descendants(screen).FirstOrDefault(e => e is Button b && b.Text == rest
                        || e is Label l && l.Text == rest && l.GestureRecognizers.Any());
                    if (tappable is Button button)
                        ((IButtonController)button).SendClicked();
                    else if (tappable is Label label)
                        ((TapGestureRecognizer)label.GestureRecognizers[0]).SendTapped(label);
                    break;
                case "type":
                    var parts = rest.Split(' ', 2);
                    Phone.Descendants(screen).OfType<Entry>().ElementAt(int.Parse(parts[0])).Text = parts.Length > 1 ? parts[1] : "";
                    break;
                case "menu":
                    var shell = (Shell)Application.Current.MainPage;
                    var entry = ((IShellController)shell).GetItems().FirstOrDefault(e => e.Title == rest);
                    if (entry is ShellItem item)
                        shell.CurrentItem = item;
                    break;
                default:
                    var alert = Phone.NextAlert(TimeSpan.Zero);
                    alert.SetResult(string.Equals(line, alert.Accept, StringComparison.OrdinalIgnoreCase));
                    break;
            }
        }
    }
}
