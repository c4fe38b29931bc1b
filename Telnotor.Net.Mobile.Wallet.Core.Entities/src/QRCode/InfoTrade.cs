/*
 * Merchant data for a QR payment, written to JSON under Spanish keys with null properties left
 * out.
 */
using Newtonsoft.Json;
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.QRCode
{
    public class InfoTrade
    {
        [JsonProperty("mcc", NullValueHandling = NullValueHandling.Ignore)]
        public string MCC { get; set; }

        [JsonProperty("nombreComercio", NullValueHandling = NullValueHandling.Ignore)]
        public string TradeName { get; set; }

        [JsonProperty("codigoCiudad", NullValueHandling = NullValueHandling.Ignore)]
        public string CityCode { get; set; }

        [JsonProperty("codigoPostal", NullValueHandling = NullValueHandling.Ignore)]
        public string PostalCode { get; set; }

        public InfoTrade(string mcc, string tradeName, string cityCode, string postalCode)
        {
            MCC = mcc;
            TradeName = tradeName;
            CityCode = cityCode;
            // Only the postal code is turned from null into an empty string, so "codigoPostal" is
            // always written while the other three keys may be dropped.
            PostalCode = string.IsNullOrEmpty(postalCode) ? string.Empty : postalCode;
        }
    }
}
