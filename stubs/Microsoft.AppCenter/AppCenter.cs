// Stand-in for the Microsoft.AppCenter crash-report service: Start keeps the secret, the
// install id is made once and kept in the device's preferences, and the user and country are
// kept for the log.
using System;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static string AppSecret { get; private set; }
        public static string UserId { get; private set; }
        public static string CountryCode { get; private set; }

        public static void Start(string appSecret, params Type[] services) => AppSecret = appSecret;

        public static void SetUserId(string userId) => UserId = userId;

        public static void SetCountryCode(string countryCode) => CountryCode = countryCode;

        public static Task<Guid?> GetInstallIdAsync()
        {
            if (!Guid.TryParse(Xamarin.Essentials.Preferences.Get("AppCenter.InstallId", null), out Guid installId))
            {
                installId = Guid.NewGuid();
                Xamarin.Essentials.Preferences.Set("AppCenter.InstallId", installId.ToString());
            }
            return Task.FromResult<Guid?>(installId);
        }
    }
}
