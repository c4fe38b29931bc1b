/*
 * Maps a pin product's JSON. All values are strings, and nulls are written as null. Two keys
 * differ from the property names: Id is read from "pinId" and UrlTerms from "url".
 */
using Newtonsoft.Json;

namespace Telnotor.Net.Mobile.Wallet.Core.Entities.System
{
    public class PinJsonData
    {
        [JsonProperty("productCode")]
        public string ProductCode { get; set; }
        [JsonProperty("pinId")]
        public string Id { get; set; }
        [JsonProperty("sku")]
        public string Sku { get; set; }
        [JsonProperty("supplierCode")]
        public string SupplierCode { get; set; }
        [JsonProperty("url")]
        public string UrlTerms { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("summary")]
        public string Summary { get; set; }
        [JsonProperty("amount")]
        public string Amount { get; set; }
    }
}
