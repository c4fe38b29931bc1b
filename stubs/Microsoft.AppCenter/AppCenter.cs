// Stand-in for the Microsoft.AppCenter crash-report service: Start keeps the secret, the
// install id is stable for the process, and the user and country are kept for the log.
using System;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        static readonly Guid installId = Guid.NewGuid();

        public static string AppSecret { get; private set; }
        public static string UserId { get; private set; }
        public static string CountryCode { get; private set; }

        public static void Start(string appSecret, params Type[] services) => AppSecret = appSecret;

        public static void SetUserId(string userId) => UserId = userId;

        public static void SetCountryCode(string countryCode) => CountryCode = countryCode;

        public static Task<Guid?> GetInstallIdAsync() => Task.FromResult<Guid?>(installId);
    }
}
