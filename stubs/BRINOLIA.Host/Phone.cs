// Stand-in for the phone: plays the part that Android and Forms' Android platform play for the
// app. It presents pages the way a renderer would (creating a Shell's current content page and
// marking shown pages platform-enabled), delivers the app's alerts to whoever drives it, hands on
// opened addresses, and registers the push-notification service that a phone hands in.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BRINOLIA.Services;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BRINOLIA.Host
{
    public static class Phone
    {
        static bool _initialized;
        static readonly object _subscriber = new object();
        static readonly HashSet<Element> _watched = new HashSet<Element>();
        static readonly BlockingCollection<AlertArguments> _alerts = new BlockingCollection<AlertArguments>();
        static readonly List<Uri> _openedUris = new List<Uri>();

        /// <summary>
        /// Where the phone writes what it shows; the console unless a driver sets another.
        /// </summary>
        public static Action<string> Output { get; set; } = Console.WriteLine;

        /// <summary>
        /// How many times the push registration ran.
        /// </summary>
        public static int PushRegistrations { get; private set; }

        public static IReadOnlyList<Uri> OpenedUris
        {
            get { lock (_openedUris) return _openedUris.ToArray(); }
        }

        /// <summary>
        /// Sets up the platform once, then creates the app and shows its first page.
        /// </summary>
        public static App Start()
        {
            Init();
            while (_alerts.TryTake(out _)) { }
            var app = new App();
            app.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    Present(app.MainPage);
            };
            Present(app.MainPage);
            return app;
        }

        static void Init()
        {
            if (_initialized)
                return;
            _initialized = true;
            Device.PlatformServices = new HostPlatformServices();
            Device.Info = new HostDeviceInfo();
            DependencyService.Register<ISystemResourcesProvider, HostSystemResources>();
            ServiceContainer.Register<INotificationRegistrationService>(() => new PushRegistration());
            MessagingCenter.Subscribe<Page, AlertArguments>(_subscriber, Page.AlertSignalName, (page, alert) =>
            {
                Output($"[alert] {alert.Title} {alert.Message} [{alert.Accept}] [{alert.Cancel}]");
                _alerts.Add(alert);
            });
        }

        /// <summary>
        /// The page on screen under any popup.
        /// </summary>
        public static Page CurrentPage
        {
            get
            {
                var main = Application.Current?.MainPage;
                return main is Shell shell ? shell.CurrentPage : main;
            }
        }

        public static IReadOnlyList<PopupPage> Popups => PopupNavigation.Instance.PopupStack;

        /// <summary>
        /// Waits for the next alert the app raises; the caller answers it with SetResult.
        /// </summary>
        public static AlertArguments NextAlert(TimeSpan timeout) =>
            _alerts.TryTake(out var alert, timeout) ? alert : throw new TimeoutException("No alert was shown.");

        internal static void OpenUri(Uri uri)
        {
            lock (_openedUris) _openedUris.Add(uri);
            Output($"[open-uri] {uri}");
        }

        internal static void ReportPushRegistration()
        {
            PushRegistrations++;
            Output("[push] device registered for notifications");
        }

        static void Present(Page page)
        {
            if (page is Shell shell)
            {
                Watch(shell);
                foreach (var item in shell.Items)
                {
                    Watch(item);
                    foreach (var section in item.Items)
                        Watch(section);
                }
                ShowShellContent(shell);
            }
            else if (page != null)
            {
                page.IsPlatformEnabled = true;
            }
        }

        static void Watch(Element element)
        {
            lock (_watched)
            {
                if (!_watched.Add(element))
                    return;
            }
            element.PropertyChanged += OnShellPropertyChanged;
            if (element is Shell shell)
            {
                shell.Navigating += (s, e) => ShowShellContent(shell);
                shell.Navigated += (s, e) => ShowShellContent(shell);
            }
        }

        static void OnShellPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentItem" && Application.Current?.MainPage is Shell shell)
                ShowShellContent(shell);
        }

        /// <summary>
        /// Creates the current ShellContent's page, as a renderer does, and enables every page that
        /// the current section shows.
        /// </summary>
        static void ShowShellContent(Shell shell)
        {
            var section = shell.CurrentItem?.CurrentItem;
            if (section?.CurrentItem is IShellContentController content)
                content.GetOrCreateContent().IsPlatformEnabled = true;
            if (section != null)
            {
                foreach (var page in section.Stack.Where(p => p != null))
                    page.IsPlatformEnabled = true;
            }
        }

        /// <summary>
        /// The elements below an element, depth first, as the page holds them.
        /// </summary>
        public static IEnumerable<Element> Descendants(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                yield return child;
                foreach (var below in Descendants(child))
                    yield return below;
            }
        }

        /// <summary>
        /// What the screen shows: the page's title and the texts of its labels, entries, buttons,
        /// radio buttons, images and lists, then each popup on top.
        /// </summary>
        public static string Screen()
        {
            var lines = new List<string>();
            var page = CurrentPage;
            if (page != null)
            {
                lines.Add($"== {page.GetType().Name}: {page.Title}");
                lines.AddRange(Texts(page));
            }
            foreach (var popup in Popups)
            {
                lines.Add($"-- popup {popup.GetType().Name}");
                lines.AddRange(Texts(popup));
            }
            return string.Join(Environment.NewLine, lines);
        }

        static IEnumerable<string> Texts(Element root, bool template = false)
        {
            var entries = 0;
            foreach (var element in Descendants(root))
            {
                switch (element)
                {
                    case Label label when !string.IsNullOrEmpty(label.Text):
                        yield return "  " + label.Text + (template ? Background(label) : "");
                        break;
                    case Entry entry:
                        yield return $"  [entry {entries++}] {entry.Placeholder} {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}";
                        break;
                    case Button button:
                        yield return $"  [button{(button.IsEnabled ? "" : ", disabled")}] {button.Text}";
                        break;
                    case RadioButton radio:
                        yield return $"  [radio{(radio.IsChecked ? ", checked" : "")}] {radio.Content}";
                        break;
                    case Image image when image.Source is FileImageSource file:
                        yield return $"  [image] {file.File}";
                        break;
                    case Image image when image.Source is UriImageSource uri:
                        yield return $"  [image] {uri.Uri}";
                        break;
                    case ItemsView _:
                    case ListView _:
                        foreach (var line in ListTexts(element))
                            yield return line;
                        break;
                }
            }
        }

        /// <summary>
        /// A list as a renderer shows it: its header, then each item (and each group's header) made
        /// from its template with the item as BindingContext, selectable items numbered; the empty
        /// view's text when it has no items.
        /// </summary>
        static IEnumerable<string> ListTexts(Element list)
        {
            var header = list is ListView listView ? listView.Header : (list as StructuredItemsView)?.Header;
            if (header is View headerView)
            {
                foreach (var line in Texts(headerView))
                    yield return line;
            }
            var selectable = IsSelectable(list);
            var number = 0;
            var rows = Rows(list).ToList();
            foreach (var (item, isGroup) in rows)
            {
                var template = isGroup
                    ? (list as ListView)?.GroupHeaderTemplate ?? (list as GroupableItemsView)?.GroupHeaderTemplate
                    : (list as ListView)?.ItemTemplate ?? (list as ItemsView)?.ItemTemplate;
                var selected = !isGroup && Equals(item, (list as ListView)?.SelectedItem ?? (list as SelectableItemsView)?.SelectedItem);
                var mark = isGroup ? "[group]" : selectable ? $"[{++number}{(selected ? ", selected" : "")}]" : "-";
                yield return $"  {mark}{Row(template, item, list)}";
            }
            if (rows.Count == 0 && list is ItemsView itemsView)
            {
                if (itemsView.EmptyView is View emptyView)
                {
                    foreach (var line in Texts(emptyView))
                        yield return line;
                }
                else if (itemsView.EmptyView != null)
                {
                    yield return "  " + itemsView.EmptyView;
                }
            }
        }

        /// <summary>
        /// One item made from its template, its texts on one line, the row's background first.
        /// </summary>
        static string Row(DataTemplate template, object item, Element list)
        {
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, list);
            var content = template?.CreateContent();
            if (!(content is BindableObject bindable))
                return " " + item;
            bindable.BindingContext = item;
            var view = content is ViewCell cell ? cell.View : (View)content;
            return Background(view) + " " + string.Join(" | ", Texts(view, true).Select(t => t.Trim()));
        }

        static string Background(VisualElement element)
        {
            var color = element.BackgroundColor;
            if (color == Color.Default)
                return "";
            var named = typeof(Color).GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => f.FieldType == typeof(Color) && (Color)f.GetValue(null) == color);
            return $" ({named?.Name ?? color.ToHex()})";
        }

        static bool IsSelectable(Element list) =>
            list is ListView listView && listView.SelectionMode != ListViewSelectionMode.None
            || list is SelectableItemsView items && items.SelectionMode != SelectionMode.None;

        /// <summary>
        /// The items a list shows in order, each group's header before its items.
        /// </summary>
        static IEnumerable<(object Item, bool IsGroup)> Rows(Element list)
        {
            var source = (list as ListView)?.ItemsSource ?? (list as ItemsView)?.ItemsSource;
            var grouped = list is ListView listView ? listView.IsGroupingEnabled : (list as GroupableItemsView)?.IsGrouped == true;
            foreach (var item in source?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                if (!grouped)
                {
                    yield return (item, false);
                    continue;
                }
                yield return (item, true);
                foreach (var child in (IEnumerable)item)
                    yield return (child, false);
            }
        }

        /// <summary>
        /// Selects item N (from 1) of the first selectable list below the element, as a tap on
        /// that row does.
        /// </summary>
        public static void Select(Element screen, int number)
        {
            var list = Descendants(screen).First(IsSelectable);
            var item = Rows(list).Where(r => !r.IsGroup).ElementAt(number - 1).Item;
            if (list is ListView listView)
                listView.SelectedItem = item;
            else
                ((SelectableItemsView)list).SelectedItem = item;
        }

        class PushRegistration : INotificationRegistrationService
        {
            public Task RegisterDeviceAsync()
            {
                ReportPushRegistration();
                return Task.CompletedTask;
            }
        }
    }
}
