// Stand-in for Xamarin.Essentials' VersionTracking and DeviceDisplay: the installed app's
// version (set by the host through $APP_VERSION, 1.0.0 otherwise) and a phone's screen.
using System;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        public static string CurrentVersion => Environment.GetEnvironmentVariable("APP_VERSION") ?? "1.0.0";
    }

    public struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 1920, 2.75);
    }
}
