// Stand-in for the Android activity's part in the app's life: it loads the Application, shows
// its MainPage (Appearing, and Disappearing for the page it replaces, whose modal pages go) and
// sends start, sleep and resume, and tells the session of each user action, each on the host's
// main thread.
using System;
using System.ComponentModel;
using Telnotor.Net.Mobile.Wallet.Core.Utilities.Task;
using Xamarin.Forms;

namespace Host
{
    public static class HostApp
    {
        /// <summary>Creates the application on the main thread, as the activity does, and starts it.</summary>
        public static T Start<T>(Func<T> create) where T : Application
        {
            T app = null;
            HostPlatform.Run(() => app = create());
            Start(app);
            return app;
        }

        /// <summary>Makes the application current, shows its MainPage (and each later one) and sends start.</summary>
        public static void Start(Application app) => HostPlatform.Run(() =>
        {
            Application.Current = app;
            HostPlatform.Attach(app);
            Page shown = null;
            void Show(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName != nameof(Application.MainPage) || app.MainPage == shown)
                    return;
                shown?.SendDisappearing();
                shown = app.MainPage;
                if (shown == null)
                    return;
                // A new root drops the modal pages shown over the old one, as the platform does,
                // from the application's own stack (a Shell root would route each pop through its
                // routes, and the pops would not finish while this runs).
                INavigation modals = app.NavigationProxy;
                while (modals.ModalStack.Count > 0)
                    modals.PopModalAsync(false);
                HostPlatform.EnablePage(shown);
                shown.SendAppearing();
            }
            app.PropertyChanged += Show;
            app.SendStart();
            Show(app, new PropertyChangedEventArgs(nameof(Application.MainPage)));
        });

        /// <summary>A user's touch or key, as the activity sees each one: the session's inactivity count starts again (main thread).</summary>
        public static void UserInteraction() => TaskAppSessionManager.Instance.ExtendSession();

        /// <summary>The app goes to the background (home button, another app).</summary>
        public static void Sleep(Application app) => HostPlatform.Run(app.SendSleep);

        /// <summary>The app comes back to the foreground.</summary>
        public static void Resume(Application app) => HostPlatform.Run(app.SendResume);
    }
}
