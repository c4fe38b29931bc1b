/*
 * Extends UserInfo with device details for web service calls, each under a camel-case JSON key.
 */
using Telnotor.Net.Mobile.Wallet.Core.Entities.WebServices;
using Newtonsoft.Json;
using System;

namespace Telnotor.Net.Mobile.Wallet.Core.Entities.System
{
    public class UserDevice : UserInfo, IDataServices
    {
        [JsonProperty("deviceId")]
        public string DeviceId { get; set; }
        [JsonProperty("device")]
        public string Device { get; set; }
        [JsonProperty("model")]
        public string Model { get; set; }
        [JsonProperty("manufacturer")]
        public string Manufacturer { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("osVersion")]
        public string OSVersion { get; set; }
        [JsonProperty("platform")]
        public string Platform { get; set; }
        [JsonProperty("deviceType")]
        public string DeviceType { get; set; }
        /// <summary>
        /// Unlike the string fields, LastDateUpdated is a non-nullable DateTime. It is always
        /// written, as DateTime.MinValue if it was never set.
        /// </summary>
        [JsonProperty("lastDateUpdated")]
        public DateTime LastDateUpdated { get; set; }
    }
}
