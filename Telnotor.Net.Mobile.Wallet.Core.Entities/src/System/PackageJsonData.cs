/*
 * Maps a package's JSON with camel-case keys. Every value, amount included, is a string, and since
 * no property ignores nulls, unset ones are written as null.
 */
using Newtonsoft.Json;

namespace Telnotor.Net.Mobile.Wallet.Core.Entities.System
{
    public class PackageJsonData
    {
        [JsonProperty("productCode")]
        public string ProductCode { get; set; }
        [JsonProperty("sku")]
        public string Sku { get; set; }
        [JsonProperty("amount")]
        public string Amount { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("completeName")]
        public string CompleteName { get; set; }
        [JsonProperty("validity")]
        public string Validity { get; set; }
    }
}
