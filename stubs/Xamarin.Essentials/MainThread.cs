// Stand-in for Xamarin.Essentials.MainThread: the platform's main thread, that is the one
// Xamarin.Forms posts to.
using System;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action) => Device.BeginInvokeOnMainThread(action);
    }
}
