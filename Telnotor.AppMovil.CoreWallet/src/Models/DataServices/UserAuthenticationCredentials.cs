/*
 * Pairs a password with a nested UserDevice object as a credentials payload. Each goes under a
 * lowercase key and is omitted when null, and the device brings its inherited UserInfo fields
 * along.
 */
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Models.Services.Configuration;
using Newtonsoft.Json;

namespace Telnotor.AppMovil.CoreWallet.Models.DataServices
{
    public class UserAuthenticationCredentials : IAuthentication, IDataServices
    {
        [JsonProperty("password", NullValueHandling = NullValueHandling.Ignore)]
        public string Password { get; set; }

        [JsonProperty("device", NullValueHandling = NullValueHandling.Ignore)]
        public UserDevice Device { get; set; }
    }
}
