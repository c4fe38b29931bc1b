/*
 * Static UI helpers. Network state and the settings screen go through TaskBase's essentials
 * service, and alerts go through the current main page; the rest are small text, image and
 * time-zone conversions.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Forms;

namespace Telnotor.Net.Mobile.Wallet.Core.Utilities.Task
{
    public static class TaskCrossPlatforms
    {
        public static Task<bool> GetAccesNetworkState()
        {
            return TaskBase.ServiceXamarinEssentials.GetAccesNetworkState();
        }

        public static string ConvertToFormatTitle(this string text)
        {
            // Lower-casing first means all-caps text is title-cased too: "NEW ACCOUNT" becomes
            // "New Account". Null text throws.
            return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text.ToLower());
        }

        public static ImageSource ConvertByteArrayToImageSource(byte[] ImageByteArray)
        {
            // Null or empty arrays give null. The stream factory creates a new MemoryStream over
            // the same array each time the image is read.
            if (ImageByteArray != null && ImageByteArray.Count() > 0)
                return ImageSource.FromStream(() =>
            {
                return new MemoryStream(ImageByteArray);
            });
            return null;
        }

        public static string GetLastCharacters(string source, int numberCharactersToReturn)
        {
            // Null or empty source, or a negative count, returns the source unchanged. Otherwise
            // it returns the tail: "ABCDEFGH" with 3 gives "FGH".
            if (string.IsNullOrEmpty(source) || numberCharactersToReturn < 0)
            {
                return source;
            }
            else
            {
                return source.Substring(source.Length - numberCharactersToReturn, numberCharactersToReturn);
            }
        }

        public static DateTime GetDateTimeFromUtc()
        {
            // FindSystemTimeZoneById throws if the platform does not know the zone id.
            var timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById("America/Bogota");
            return TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, timeZoneInfo);
        }

        /// <summary>
        /// ConvertTimeFromUtc throws for a dateTime whose Kind is Local.
        /// </summary>
        public static DateTime GetDateTimeFromUtc(DateTime dateTime)
        {
            var timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById("America/Bogota");
            return TimeZoneInfo.ConvertTimeFromUtc(dateTime, timeZoneInfo);
        }

        public static DateTime GetDateTimeFromUtc(string idTimeZoneInfo)
        {
            var timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(idTimeZoneInfo);
            return TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, timeZoneInfo);
        }
        public static DateTime GetDateTimeFromUtc(DateTime dateTime, string idTimeZoneInfo)
        {
            var timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(idTimeZoneInfo);
            return TimeZoneInfo.ConvertTimeFromUtc(dateTime, timeZoneInfo);
        }


        public static async Task<bool> DisplayAlert(string title, string body, string titleCaseSuccess, string titleCaseNegative)
        {
            // Returns true when the accept button is pressed. Application.Current.MainPage must be
            // set.
            return await Application.Current.MainPage.DisplayAlert(title, body, titleCaseSuccess, titleCaseNegative);
        }

        public static void ShowSettingsUI()
        {
            TaskBase.ServiceXamarinEssentials.ShowSettingsUI();
        }
    }
}
