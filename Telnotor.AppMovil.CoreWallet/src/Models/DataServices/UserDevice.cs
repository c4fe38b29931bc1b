/*
 * Describes the phone sending a request under camelCase JSON keys, on top of the inherited
 * UserInfo fields.
 */
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Newtonsoft.Json;
using System;

namespace Telnotor.AppMovil.CoreWallet.Models.DataServices
{
    public class UserDevice :UserInfo, Services.Configuration.IDataServices
    {
        /// <summary>
        /// These attributes set no NullValueHandling, so with default serializer settings unset
        /// strings are written as null rather than left out, unlike the UserInfo fields.
        /// </summary>
        [JsonProperty("deviceId")]
        public string DeviceId { get; set; }

        [JsonProperty("newDeviceId")]
        public string NewDeviceId { get; set; }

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
        /// Non-nullable, so an unset value is written as DateTime.MinValue.
        /// </summary>
        [JsonProperty("lastDateUpdated")]
        public DateTime LastDateUpdated { get; set; }

    }
}
