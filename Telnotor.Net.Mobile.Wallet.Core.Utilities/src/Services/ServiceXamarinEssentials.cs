/*
 * Wraps Xamarin.Essentials connectivity, settings, preferences and permission calls behind
 * IServiceXamarinEssentials. GetAccesNetworkState uses the platform's network level only as a
 * first gate and confirms it with a real HTTP GET to ReachabilityUrl, so a connection that reaches
 * no server reads as offline. PreferencesSet and PreferencesGet route a generic value to the typed
 * Preferences overload chosen by the type argument, with string as the catch-all. No instance
 * state is kept, and ReachabilityUrl is static and shared by all instances.
 */
using Telnotor.Net.Mobile.Wallet.Core.Utilities.DependencyService;
using Xamarin.Essentials;
using System;
using System.Net.Http;

namespace Telnotor.Net.Mobile.Wallet.Core.Utilities.Services
{
    public class ServiceXamarinEssentials : IServiceXamarinEssentials
    {
        /// <summary>
        /// Address requested to check that the network really reaches a server.
        /// </summary>
        public static string ReachabilityUrl { get; set; } = "https://www.google.com";

        public NetworkAccess GetNetworkAccess()
        {
            return Connectivity.NetworkAccess;
        }

        /// <summary>
        /// GetAccesNetworkState
        /// </summary>
        public async System.Threading.Tasks.Task<bool> GetAccesNetworkState()
        {
            try
            {
                // Any level other than Internet, for example ConstrainedInternet or None, returns
                // false at once without sending a request.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    return false;
                }
                using (var client = new HttpClient())
                {
                    // Any exception from the request, such as a DNS failure, a timeout or an
                    // invalid ReachabilityUrl, lands in the catch below and is reported as false
                    // instead of being thrown.
                    var response = await client.GetAsync(ReachabilityUrl);
                    // Only a 2xx status counts as reachable: 200 gives true and 503 gives false.
                    return response.IsSuccessStatusCode;
                }
            }
            catch
            {
                return false;
            }

        }

        public void ShowSettingsUI()
        {
            Xamarin.Essentials.AppInfo.ShowSettingsUI();
        }
        public void PreferencesSet<TValue>(string key, TValue value)
        {
            // The branch is chosen by the type argument, not by the value's runtime type.
            // Convert.ChangeType then yields a value of exactly that type, so the matching typed
            // Preferences.Set overload is called.
            if (typeof(TValue) == typeof(bool))
            {
                Preferences.Set(key, (bool)Convert.ChangeType(value, typeof(bool)));
            }
            else if (typeof(TValue) == typeof(int))
            {
                Preferences.Set(key, (int)Convert.ChangeType(value, typeof(int)));
            }
            else if (typeof(TValue) == typeof(double))
            {
                Preferences.Set(key, (double)Convert.ChangeType(value, typeof(double)));
            }
            else if (typeof(TValue) == typeof(float))
            {
                Preferences.Set(key, (float)Convert.ChangeType(value, typeof(float)));
            }
            else if (typeof(TValue) == typeof(long))
            {
                Preferences.Set(key, (long)Convert.ChangeType(value, typeof(long)));
            }
            else if (typeof(TValue) == typeof(DateTime))
            {
                Preferences.Set(key, (DateTime)Convert.ChangeType(value, typeof(DateTime)));
            }
            else
            {
                // Every other type is stored as text through Convert.ChangeType, so a decimal 1.5
                // is stored as its string form. A non-null value that is neither a string nor
                // IConvertible throws InvalidCastException.
                Preferences.Set(key, (string)Convert.ChangeType(value, typeof(string)));
            }
        }
        public TValueDefault PreferencesGet<TValueDefault>(string key, TValueDefault valueDefault)
        {
            object value = null;
            // The default's type selects the typed Preferences.Get, so a key must be read with the
            // type it was written with. For example, PreferencesGet("k", 0) reads the int entry
            // for "k".
            if (typeof(TValueDefault) == typeof(bool))
            {
                value = Preferences.Get(key, (bool)Convert.ChangeType(valueDefault, typeof(bool)));
            }
            else if (typeof(TValueDefault) == typeof(int))
            {
                value = Preferences.Get(key, (int)Convert.ChangeType(valueDefault, typeof(int)));
            }
            else if (typeof(TValueDefault) == typeof(double))
            {
                value = Preferences.Get(key, (double)Convert.ChangeType(valueDefault, typeof(double)));
            }
            else if (typeof(TValueDefault) == typeof(float))
            {
                value = Preferences.Get(key, (float)Convert.ChangeType(valueDefault, typeof(float)));
            }
            else if (typeof(TValueDefault) == typeof(long))
            {
                value = Preferences.Get(key, (long)Convert.ChangeType(valueDefault, typeof(long)));
            }
            else if (typeof(TValueDefault) == typeof(DateTime))
            {
                value = Preferences.Get(key, (DateTime)Convert.ChangeType(valueDefault, typeof(DateTime)));
            }
            else
            {
                value = Preferences.Get(key, (string)Convert.ChangeType(valueDefault, typeof(string)));
            }
            // The boxed result is cast back to TValueDefault. For a non-string type that took the
            // string branch, such as decimal, the value is a string and this cast throws
            // InvalidCastException, so only the six listed types and string round-trip.
            return (TValueDefault)value;
        }
        public async System.Threading.Tasks.Task<bool> RequestPermision<TPermission>()
                        where TPermission : Permissions.BasePermission, new()
        {
            // A permission that is already granted returns true without prompting. Otherwise the
            // platform prompt is shown, only Granted counts, and any other status gives false.
            if (await Permissions.CheckStatusAsync<TPermission>() == PermissionStatus.Granted)
                return true;
            if (await Permissions.RequestAsync<TPermission>() == PermissionStatus.Granted)
                return true;
            return false;
        }
    }
}
