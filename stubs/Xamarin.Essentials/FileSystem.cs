// Stand-in for Xamarin.Essentials.FileSystem (the device's folders): the host points
// DeviceFolder at a folder of its own; the app's files and cache live under it.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        static string deviceFolder = Environment.GetEnvironmentVariable("DEVICE_FOLDER")
            ?? Path.Combine(Path.GetTempPath(), "billeteramovil-device");

        /// <summary>Folder that stands for the device's storage; set by the host.</summary>
        public static string DeviceFolder
        {
            get => deviceFolder;
            set => deviceFolder = value;
        }

        public static string AppDataDirectory => Folder("files");

        public static string CacheDirectory => Folder("cache");

        static string Folder(string name)
        {
            var path = Path.Combine(DeviceFolder, name);
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
