// Stand-in for Xam.Plugins.Settings (the app's key/value settings): the values are kept through
// the Xamarin.Essentials Preferences stand-in, in its file in the device folder, so they last
// between starts as on a device.
using Plugin.Settings.Abstractions;
using Xamarin.Essentials;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue, string fileName = null);
        bool GetValueOrDefault(string key, bool defaultValue, string fileName = null);
        bool AddOrUpdateValue(string key, string value, string fileName = null);
        bool AddOrUpdateValue(string key, bool value, string fileName = null);
        int GetValueOrDefault(string key, int defaultValue, string fileName = null);
        bool AddOrUpdateValue(string key, int value, string fileName = null);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        static ISettings current;

        public static ISettings Current => current ?? (current = new SettingsImplementation());
    }

    /// <summary>
    /// Every fileName argument is ignored here, so all values share one preferences store, while
    /// the plugin keeps values in a separate named preferences file when a fileName is given.
    /// </summary>
    internal class SettingsImplementation : ISettings
    {
        public string GetValueOrDefault(string key, string defaultValue, string fileName = null) => Preferences.Get(key, defaultValue);

        public bool GetValueOrDefault(string key, bool defaultValue, string fileName = null) => Preferences.Get(key, defaultValue);

        public bool AddOrUpdateValue(string key, string value, string fileName = null)
        {
            Preferences.Set(key, value);
            return true;
        }

        public bool AddOrUpdateValue(string key, bool value, string fileName = null)
        {
            Preferences.Set(key, value);
            return true;
        }

        public int GetValueOrDefault(string key, int defaultValue, string fileName = null) => Preferences.Get(key, defaultValue);

        public bool AddOrUpdateValue(string key, int value, string fileName = null)
        {
            Preferences.Set(key, value);
            return true;
        }
    }
}
