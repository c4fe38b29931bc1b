// Stand-in for Xamarin.Essentials' Launcher, Browser and Share (handing an address or a text to
// another app of the device): an address goes to the platform's OpenUri, a text to share is
// sent to the platform as a MessagingCenter message; the host shows both on its screen, as the
// device would show the other app or its share sheet.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));

        public static Task OpenAsync(Uri uri)
        {
            Device.OpenUri(uri);
            return Task.CompletedTask;
        }
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }

    public static class Browser
    {
        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode) => Launcher.OpenAsync(uri);
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }
        public string Subject { get; set; }
        public string Text { get; set; }
        public string Uri { get; set; }
    }

    public static class Share
    {
        /// <summary>The message that hands a ShareTextRequest to the platform, sent by the current Application.</summary>
        public const string RequestSignalName = "Xamarin.Essentials.ShareRequest";

        public static Task RequestAsync(ShareTextRequest request)
        {
            MessagingCenter.Send(Application.Current, RequestSignalName, request);
            return Task.CompletedTask;
        }
    }
}
