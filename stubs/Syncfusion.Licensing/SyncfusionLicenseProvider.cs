// Stand-in for Syncfusion.Licensing: the app registers its key at start; the key is only kept.
// No key is made or checked here, and no control depends on it.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        /// <summary>The key the app registered last; null until it registers one.</summary>
        public static string RegisteredKey { get; private set; }

        public static void RegisterLicense(string licenseKey)
        {
            RegisteredKey = licenseKey;
        }
    }
}
