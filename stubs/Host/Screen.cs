// Stand-in for the device's screen and touch input, driven as text: it shows the current page,
// the top popup, a pending alert or action sheet and what the app handed to other apps since
// the last command (an address opened, a text shared), and takes the commands tap, type, pick,
// back and wait (tap and type reach web pages' buttons and fields too; tap also the title view
// that a navigation bar draws above the page), from a console line or from tests. All UI work
// runs on the host's main thread; call it from another thread. Create it before the app starts
// so that it sees every alert.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    public sealed class Screen : IDisposable
    {
        /// <summary>Alerts and action sheets waiting for an answer, oldest first (main thread only).</summary>
        readonly List<object> dialogs = new List<object>();

        /// <summary>What the app handed to other apps of the device since the last command: addresses opened, texts shared.</summary>
        readonly List<string> handed = new List<string>();

        /// <summary>The page last shown: a page that comes into view gets Appearing, the one it covers Disappearing.</summary>
        static Page shown;

        /// <summary>The application and navigation page whose navigation draws the screen, and whether a drawing is on its way.</summary>
        Application watchedApp;
        NavigationPage watchedNavigation;
        bool drawing;

        public Screen()
        {
            HostPlatform.Init();
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => dialogs.Add(alert));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, sheet) => dialogs.Add(sheet));
            MessagingCenter.Subscribe<Application, Xamarin.Essentials.ShareTextRequest>(this, Xamarin.Essentials.Share.RequestSignalName, (app, share) =>
                Hand($"-- shared ({share.Title}): {share.Subject} {share.Text} {share.Uri}"));
            HostPlatform.UriOpened += OnUriOpened;
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Application, Xamarin.Essentials.ShareTextRequest>(this, Xamarin.Essentials.Share.RequestSignalName);
            HostPlatform.UriOpened -= OnUriOpened;
            HostPlatform.Run(() => Watch(null, null));
        }

        void OnUriOpened(Uri uri) => Hand($"-- opened: {uri}");

        void Hand(string line)
        {
            lock (handed)
                handed.Add(line);
        }

        /// <summary>The screen as text.</summary>
        public string Show()
        {
            string text = null;
            HostPlatform.Run(() => text = Render().Text);
            return text;
        }

        /// <summary>Taps a button (by text or x:Name), a view with a tap recognizer, a switch, a tab, a list item or a dialog button.</summary>
        /// <summary>Where a text shows twice (a typed digit above a keypad), the line that answers a tap is taken.</summary>
        public string Tap(string target) => Do(screen =>
        {
            var tappable = screen.Top.Where(s => s.Keys.Contains(target, StringComparer.OrdinalIgnoreCase) && Answers(s)).Select(s => s.Element).ToList();
            Activate(Find(screen, target, s => tappable.Count == 0 || tappable.Contains(s.Element)));
        });

        static bool Answers(Shown shown) => shown.Tap != null || shown.Item != null || shown.Element is Button || shown.Element is ImageButton
            || shown.Element is Switch || shown.Element is CheckBox || shown.Element is InputView
            || ScreenText.Ancestors(shown.Element).Any(e => ScreenText.TapRecognizer(e) != null);

        /// <summary>Types into an Entry or Editor found by x:Name or placeholder, as the keyboard does, or into a web page's field (name or placeholder).</summary>
        public string Type(string target, string text) => Do(screen =>
        {
            var shown = Find(screen, target, s => s.Element is InputView || s.SetText != null);
            if (shown.SetText != null)
            {
                shown.SetText(text);
                return;
            }
            var input = (InputView)shown.Element;
            HostPlatform.Focus(input);
            input.Text = text;
        });

        /// <summary>Taps the n-th numbered list item, or picks the n-th option of an action sheet.</summary>
        public string Pick(int number) => Do(screen =>
            (screen.TopItems.FirstOrDefault(i => i.Number == number) ?? throw new InvalidOperationException($"no item {number}\n{screen.Text}")).Select());

        /// <summary>The hardware back button: a dialog is cancelled, the top popup asked then popped, else the page asked.</summary>
        public string Back() => Do(screen =>
        {
            if (dialogs.Count > 0)
            {
                Answer(dialogs[0], null);
                return;
            }
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                if (!popups[popups.Count - 1].SendBackButtonPressed())
                    PopupNavigation.Instance.PopAsync();
                return;
            }
            var modals = Application.Current.MainPage.Navigation.ModalStack;
            var root = modals.Count > 0 ? modals[modals.Count - 1] : Application.Current.MainPage;
            if (!root.SendBackButtonPressed() && modals.Count > 0)
                Application.Current.MainPage.Navigation.PopModalAsync();
        });

        /// <summary>Lets the main thread run timers and posted work for a while, the screen drawn as it goes (a web view that comes into view loads).</summary>
        public string Wait(double seconds)
        {
            OffMainThread();
            var end = DateTime.UtcNow.AddSeconds(seconds);
            for (TimeSpan left; (left = end - DateTime.UtcNow) > TimeSpan.Zero;)
            {
                Thread.Sleep(left < TimeSpan.FromMilliseconds(100) ? left : TimeSpan.FromMilliseconds(100));
                HostPlatform.Run(() => Render());
            }
            return Show();
        }

        /// <summary>Waits until the screen text satisfies the condition; a timeout throws with the last screen.</summary>
        public string WaitFor(Func<string, bool> condition, double seconds)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (true)
            {
                var text = Show();
                if (condition(text))
                    return text;
                if (DateTime.UtcNow > end)
                    throw new TimeoutException($"the screen did not change as expected in {seconds} s:\n{text}");
                Thread.Sleep(50);
            }
        }

        /// <summary>Runs one command line: tap X, type X text (X quoted if it has spaces), pick n, back, wait s, show. Null for quit.</summary>
        public string Command(string line)
        {
            var words = line.Trim().Split(new[] { ' ' }, 2);
            var rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "tap": return Tap(rest);
                case "type":
                    int split = rest.StartsWith("\"") ? rest.IndexOf('"', 1) + 1 : rest.IndexOf(' ');
                    if (split <= 0)
                        throw new ArgumentException("type <x:Name or \"placeholder\"> <text>");
                    return Type(rest.Substring(0, split).Trim('"'), rest.Substring(split).TrimStart());
                case "pick": return Pick(int.Parse(rest));
                case "back": return Back();
                case "wait": return Wait(double.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
                case "quit": return null;
                case "":
                case "show": return Show();
                default: throw new ArgumentException($"unknown command '{words[0]}': tap, type, pick, back, wait, quit");
            }
        }

        /// <summary>The interactive console: prints the screen, then runs each line read until quit or the input ends.</summary>
        public void Console(TextReader input, TextWriter output)
        {
            output.WriteLine(Show());
            for (string line; (line = input.ReadLine()) != null;)
            {
                try
                {
                    var text = Command(line);
                    if (text == null)
                        return;
                    output.WriteLine(text);
                }
                catch (Exception e) when (!(e is OutOfMemoryException))
                {
                    output.WriteLine("! " + e.Message);
                }
            }
        }

        /// <summary>Runs a user's command on the main thread, as the activity sees it, lets the work it posted run, and returns the new screen.</summary>
        string Do(Action<ScreenText> command)
        {
            OffMainThread();
            lock (handed)
                handed.Clear();
            HostPlatform.Run(() =>
            {
                HostApp.UserInteraction();
                command(Render());
            });
            HostPlatform.Run(() => { });
            return Show();
        }

        static void OffMainThread()
        {
            if (HostPlatform.MainThread.IsCurrent)
                throw new InvalidOperationException("drive the screen from another thread than the main thread");
        }

        ScreenText Render()
        {
            var screen = new ScreenText();
            var main = Application.Current?.MainPage;
            if (main == null)
                return screen;
            HostPlatform.EnablePage(main);
            Watch(Application.Current, main as NavigationPage);
            var modals = main.Navigation.ModalStack;
            var page = screen.Current(modals.Count > 0 ? modals[modals.Count - 1] : main);
            if (page != shown)
            {
                shown?.SendDisappearing();
                shown = page;
                HostPlatform.EnablePage(page);
                page.SendAppearing();
            }
            screen.AddPage(page, 0);
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                HostPlatform.EnablePage(popups[popups.Count - 1]);
                screen.AddPage(popups[popups.Count - 1], 1);
            }
            dialogs.RemoveAll(d => d is AlertArguments a ? a.Result.Task.IsCompleted : ((ActionSheetArguments)d).Result.Task.IsCompleted);
            if (dialogs.FirstOrDefault() is AlertArguments alert)
                screen.AddAlert(alert.Title, alert.Message, new[] { (alert.Accept, (Action)(() => Answer(alert, true))), (alert.Cancel, () => Answer(alert, false)) });
            else if (dialogs.FirstOrDefault() is ActionSheetArguments sheet)
                screen.AddSheet(sheet.Title, sheet.Buttons, option => Answer(sheet, option), new[] { sheet.Cancel, sheet.Destruction });
            lock (handed)
                handed.ForEach(screen.AddNote);
            return screen;
        }

        /// <summary>
        /// As on a device, a page pushed or popped appears when the navigation happens, not when the
        /// screen is next drawn: a navigation of the main NavigationPage, or a modal page, draws the
        /// screen on the main thread's next turn.
        /// </summary>
        void Watch(Application app, NavigationPage navigation)
        {
            if (app != watchedApp)
            {
                if (watchedApp != null)
                {
                    watchedApp.ModalPushed -= OnNavigated;
                    watchedApp.ModalPopped -= OnNavigated;
                }
                if ((watchedApp = app) != null)
                {
                    app.ModalPushed += OnNavigated;
                    app.ModalPopped += OnNavigated;
                }
            }
            if (navigation != watchedNavigation)
            {
                if (watchedNavigation != null)
                {
                    watchedNavigation.Pushed -= OnNavigated;
                    watchedNavigation.Popped -= OnNavigated;
                }
                if ((watchedNavigation = navigation) != null)
                {
                    navigation.Pushed += OnNavigated;
                    navigation.Popped += OnNavigated;
                }
            }
        }

        void OnNavigated(object sender, EventArgs e)
        {
            if (drawing)
                return;
            drawing = true;
            Device.BeginInvokeOnMainThread(() =>
            {
                drawing = false;
                Render();
            });
        }

        /// <summary>Answers a dialog; null (the back button) is "no" for an alert and no option for a sheet.</summary>
        void Answer(object dialog, object answer)
        {
            dialogs.Remove(dialog);
            if (dialog is AlertArguments alert)
                alert.SetResult(answer is bool yes && yes);
            else
                ((ActionSheetArguments)dialog).SetResult((string)answer);
        }

        static Shown Find(ScreenText screen, string target, Func<Shown, bool> fits)
        {
            var candidates = screen.Top.Where(fits).ToList();
            return candidates.FirstOrDefault(s => s.Keys.Contains(target))
                ?? candidates.FirstOrDefault(s => s.Keys.Contains(target, StringComparer.OrdinalIgnoreCase))
                ?? throw new InvalidOperationException($"nothing named '{target}' on the screen:\n{screen.Text}");
        }

        static void Activate(Shown shown)
        {
            if (shown.Tap != null)
                shown.Tap();
            else if (shown.Element is InputView input)
                HostPlatform.Focus(input);
            else
                TapElement(shown.Element, shown.Item);
        }

        /// <summary>A finger on an element: a button clicks, a switch or check box toggles, else the nearest tap recognizer up to the item, else the item.</summary>
        internal static void TapElement(Element element, ListItem item)
        {
            if (element is VisualElement visual && !visual.IsEnabled)
                throw new InvalidOperationException("the element is disabled");
            switch (element)
            {
                case Button _:
                case ImageButton _:
                    ((IButtonController)element).SendClicked();
                    return;
                case Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    return;
                case CheckBox check:
                    check.IsChecked = !check.IsChecked;
                    return;
            }
            for (var e = element; e != null && !(e is Page); e = e.Parent)
            {
                var recognizer = ScreenText.TapRecognizer(e);
                if (recognizer != null && ((View)e).IsEnabled)
                {
                    recognizer.SendTapped((View)e);
                    return;
                }
                if (item != null && e == item.Root)
                    break;
            }
            if (item == null)
                throw new InvalidOperationException("nothing happens on a tap there");
            item.Select();
        }
    }
}
