/*
 * Carries a fee count written under "numCuotas". Being an int it is never null, so it is always
 * written, with a default of 0.
 */
using Newtonsoft.Json;

namespace Telnotor.Net.Mobile.Wallet.Core.Entities.QRCode
{
    public class InfoPaymenthMethod
    {
        public InfoPaymenthMethod()
        {
            NumFee = 0;
        }

        [JsonProperty("numCuotas", NullValueHandling = NullValueHandling.Ignore)]
        public int NumFee { get; set; }
    }
}
