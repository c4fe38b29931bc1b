/*
 * Forms a request body identifying a user and device, plus a store number, a last update date and
 * a database version.
 */
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Newtonsoft.Json;
using System;

namespace Telnotor.AppMovil.CoreWallet.Models.DataServices
{
    public class UserTableRequest : Services.Configuration.IDataServices
    {
        /// <summary>
        /// Properties without attributes keep their C# names as JSON keys, and with default
        /// settings they are written even when null.
        /// </summary>
        public string ApplicationKey { get; set; }
        public string DocumentType { get; set; }

        public string DocumentNumber { get; set; }

        [JsonProperty("PhoneNumber", NullValueHandling = NullValueHandling.Ignore)]
        public long? PhoneNumber { get; set; }

        public string DeviceId { get; set; }

        /// <summary>
        /// An int is never null, so the attribute has no effect and 0 is sent when unset.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int Store { get; set; }

        [JsonProperty("LastUpdateDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? LastUpdateDate { get; set; } = null;

        public string DataBaseMajorVersion { get; set; }
    }
}
