// Stand-in for Xam.Plugin.DeviceInfo: the facts of the device the app runs on, here the
// host machine, which stands for an Android phone. The id is kept in the device folder so
// it stays the same between starts, as a phone's does (and survives the app's own data
// wipe of its files folder).
using System;
using System.IO;

namespace Plugin.DeviceInfo.Abstractions
{
    public enum Platform
    {
        Unknown,
        Android,
        iOS
    }

    public interface IDeviceInfo
    {
        string Id { get; }
        string Model { get; }
        string Manufacturer { get; }
        string DeviceName { get; }
        string Version { get; }
        Platform Platform { get; }
        bool IsDevice { get; }
    }
}

namespace Plugin.DeviceInfo
{
    using Plugin.DeviceInfo.Abstractions;

    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new HostDeviceInfo();

        class HostDeviceInfo : IDeviceInfo
        {
            public string Id
            {
                get
                {
                    var path = Path.Combine(Xamarin.Essentials.FileSystem.DeviceFolder, "device-id");
                    if (!File.Exists(path))
                        File.WriteAllText(path, Guid.NewGuid().ToString("N").Substring(0, 16));
                    return File.ReadAllText(path);
                }
            }
            public string Model => "Host";
            public string Manufacturer => "Host";
            public string DeviceName => Environment.MachineName;
            public string Version => Environment.OSVersion.Version.ToString();
            public Platform Platform => Platform.Android;
            public bool IsDevice => false;
        }
    }
}
