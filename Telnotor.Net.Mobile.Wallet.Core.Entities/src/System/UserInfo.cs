/*
 * Holds the user identity sent to web services. Each field is left out of JSON when null, and the
 * keys mix camel and Pascal casing, which must be kept exactly as written.
 */
using Telnotor.Net.Mobile.Wallet.Core.Entities.WebServices;
using Newtonsoft.Json;
using System;

namespace Telnotor.Net.Mobile.Wallet.Core.Entities.System
{
    public class UserInfo : IDataServices
    {
        [JsonProperty("documentType", NullValueHandling = NullValueHandling.Ignore)]
        public string DocumentType { get; set; }
        [JsonProperty("DocumentNumber", NullValueHandling = NullValueHandling.Ignore)]
        public string DocumentNumber { get; set; }
        [JsonProperty("PhoneNumber", NullValueHandling = NullValueHandling.Ignore)]
        public long? PhoneNumber { get; set; }
        [JsonProperty("applicationKey", NullValueHandling = NullValueHandling.Ignore)]
        public string ApplicationKey { get; set; }
        /// <summary>
        /// As a non-nullable DateTime this is never null, so NullValueHandling.Ignore never drops
        /// it. It is always written under "TermsDate", as DateTime.MinValue when unset.
        /// </summary>
        [JsonProperty("TermsDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime TermsAndConditionsDate { get; set; }
        [JsonProperty("Email", NullValueHandling = NullValueHandling.Ignore)]
        public string Email { get; set; }
    }
}
