using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using Xamarin.Forms;

namespace BilleteraMovil.Tests.UserControl
{
    /// <summary>
    /// What a user does on a page: shows a control on it, reads what is shown, taps, swipes.
    /// </summary>
    static class Screen
    {
        /// <summary>Shows the view on a new platform-enabled page, with a device folder of its own unless one is given.</summary>
        public static ContentPage Show(View view, string deviceFolder = null)
        {
            Xamarin.Essentials.FileSystem.DeviceFolder = deviceFolder ?? Path.Combine(Path.GetTempPath(), "wallet-tests", Path.GetRandomFileName());
            var page = new ContentPage { Content = view };
            HostPlatform.EnablePage(page);
            page.BindingContext = new object();
            return page;
        }

        /// <summary>The views shown under root: those whose every ancestor up to root is visible.</summary>
        public static IEnumerable<Element> Shown(Element root) =>
            ((IElementController)root).LogicalChildren
                .Where(child => !(child is VisualElement visual) || visual.IsVisible)
                .SelectMany(child => new[] { child }.Concat(Shown(child)));

        public static void Tap(View view)
        {
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                tap.SendTapped(view);
        }

        public static void Swipe(View view, SwipeDirection direction)
        {
            foreach (var swipe in view.GestureRecognizers.OfType<SwipeGestureRecognizer>())
                swipe.SendSwiped(view, direction);
        }
    }
}
