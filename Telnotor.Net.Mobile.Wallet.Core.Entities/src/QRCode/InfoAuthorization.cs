/*
 * Carries an authorization number and an RRN, which the only constructor sets together. Both are
 * written to JSON under the keys shown and are left out when null.
 */
using Newtonsoft.Json;

namespace Telnotor.Net.Mobile.Wallet.Core.Entities.QRCode
{
    public class InfoAuthorization
    {
        public InfoAuthorization(string numAuthorization, string rrn)
        {
            NumAuthorization = numAuthorization;
            RRN = rrn;
        }

        [JsonProperty("numAutorizacion", NullValueHandling = NullValueHandling.Ignore)]
        public string NumAuthorization { get; set; }

        [JsonProperty("RRN", NullValueHandling = NullValueHandling.Ignore)]
        public string RRN { get; set; }
    }
}
