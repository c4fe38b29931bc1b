/*
 * Holds a token, channel key and name, and expiry minutes. UtcExpiresAt reads the JSON key
 * ExpiresAt, while Json.NET skips GmtExpiresAt, so it stays default unless code sets it.
 */
using Newtonsoft.Json;
using System;

namespace Telnotor.AppMovil.CoreWallet.Models.General
{
    public class TokenResponse
    {
        public string Token { get; set; }

        [JsonProperty("ExpiresAt")]
        public DateTimeOffset UtcExpiresAt { get; set; }

        [JsonIgnore]
        public DateTime GmtExpiresAt { get; set; }

        public string ChannelKey { get; set; }
        public string ChannelName { get; set; }
        public int ExpirationMinutes { get; set; }
    }
}
