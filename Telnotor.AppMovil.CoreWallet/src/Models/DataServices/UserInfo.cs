/*
 * Collects common user identity fields shared by the request models that inherit from it, each
 * marked to be left out of the JSON when null.
 */
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Models.Services.Configuration;
using Newtonsoft.Json;
using System;

namespace Telnotor.AppMovil.CoreWallet.Models.DataServices
{
    public class UserInfo : IDataServices
    {
        [JsonProperty("documentType", NullValueHandling = NullValueHandling.Ignore)]
        public string DocumentType { get; set; }

        [JsonProperty("DocumentNumber", NullValueHandling = NullValueHandling.Ignore)]
        public string DocumentNumber { get; set; }

        /// <summary>
        /// Nullable, so an unknown number is left out rather than sent as 0.
        /// </summary>
        [JsonProperty("PhoneNumber", NullValueHandling = NullValueHandling.Ignore)]
        public long? PhoneNumber { get; set; }

        [JsonProperty("applicationKey", NullValueHandling = NullValueHandling.Ignore)]
        public string ApplicationKey { get; set; }

        /// <summary>
        /// A DateTime cannot be null, so NullValueHandling never applies here. With default
        /// settings it is always written, as DateTime.MinValue when unset.
        /// </summary>
        [JsonProperty("TermsDate", NullValueHandling =NullValueHandling.Ignore)]
        public DateTime TermsAndConditionsDate { get; set; }

        [JsonProperty("Email", NullValueHandling = NullValueHandling.Ignore)]
        public string Email { get; set; }
    }
}
