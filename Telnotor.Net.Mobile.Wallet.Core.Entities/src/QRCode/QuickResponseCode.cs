/*
 * Root JSON object for a QR payment: six sections under Spanish keys, each left out of the output
 * when null.
 */
using Newtonsoft.Json;
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.QRCode
{
    public class QuickResponseCode
    {
        [JsonProperty("infoAutorizacion", NullValueHandling = NullValueHandling.Ignore)]
        public InfoAuthorization InfoAuthorization { get; set; }

        [JsonProperty("infoPuntoInteraccion", NullValueHandling = NullValueHandling.Ignore)]
        public InfoPointInteraction InfoInteractionPoint { get; set; }

        [JsonProperty("infoPersona", NullValueHandling = NullValueHandling.Ignore)]
        public InfoPerson InfoPerson { get; set; }

        [JsonProperty("infoComercio", NullValueHandling = NullValueHandling.Ignore)]
        public InfoTrade InfoTrade { get; set; }

        [JsonProperty("infoMedioPago", NullValueHandling = NullValueHandling.Ignore)]
        public InfoPaymenthMethod InfoPaymenthMethod { get; set; }

        [JsonProperty("infoCompra", NullValueHandling = NullValueHandling.Ignore)]
        public InfoPurchase InfoPurchase { get; set; }

        /// <summary>
        /// Parameter order differs from property order: authorization comes last and defaults to
        /// null, so unless a caller passes one, "infoAutorizacion" is omitted from the JSON. The
        /// other sections are stored as given, with no null checks.
        /// </summary>
        public QuickResponseCode(InfoPointInteraction infoPointInteraction, InfoPerson infoPerson, InfoTrade infoTrade, InfoPaymenthMethod infoPaymenthMethod, InfoPurchase infoPurchase, InfoAuthorization infoAuthorization = null)
        {
            InfoAuthorization = infoAuthorization;
            InfoInteractionPoint = infoPointInteraction;
            InfoPerson = infoPerson;
            InfoTrade = infoTrade;
            InfoPaymenthMethod = infoPaymenthMethod;
            InfoPurchase = infoPurchase;
        }
    }
}
