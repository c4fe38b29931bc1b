// Stand-in for Xamarin.Essentials.AppInfo: the host has no settings screen, so
// ShowSettingsUI writes a line to the host's output.
using System;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static void ShowSettingsUI() => Console.WriteLine("[device] settings screen opened");
    }
}
