// Stand-in for the phone's start: creates the app on the host phone and prints each screen. A
// person at the console drives it: "tap TEXT" taps a button (or checks a radio button), "type N
// TEXT" fills entry N, "select N" taps item N of the page's list, "refresh" pulls the page to
// refresh, "back" is the phone's back button, "menu TITLE" picks a flyout entry, "si"/"no" (or any
// alert button) answers an alert.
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
                        || e is Label l && l.Text == rest && l.GestureRecognizers.Any()
                        || e is RadioButton r && (string)r.Content == rest);
                    if (tappable is Button button)
                        ((IButtonController)button).SendClicked();
                    else if (tappable is RadioButton radio)
                        radio.IsChecked = true;
                    else if (tappable is Label label)
                        ((TapGestureRecognizer)label.GestureRecognizers[0]).SendTapped(label);
                    break;
                case "type":
                    var parts = rest.Split(' ', 2);
                    Phone.Descendants(screen).OfType<Entry>().ElementAt(int.Parse(parts[0])).Text = parts.Length > 1 ? parts[1] : "";
                    break;
                case "select":
                    Phone.Select(screen, int.Parse(rest));
                    break;
                case "refresh":
                    Phone.Descendants(screen).OfType<RefreshView>().First().IsRefreshing = true;
                    break;
                case "back":
                    Application.Current.MainPage.SendBackButtonPressed();
                    break;
                case "menu":
                    var shell = (IShellController)Application.Current.MainPage;
                    shell.OnFlyoutItemSelected(shell.GetItems().First(e => e.Title == rest));
                    break;
                default:
                    var alert = Phone.NextAlert(TimeSpan.Zero);
                    alert.SetResult(string.Equals(line, alert.Accept, StringComparison.OrdinalIgnoreCase));
                    break;
            }
        }
    }
}
