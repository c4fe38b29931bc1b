/*
 * A person's document type, document number and mobile number, written to JSON by Newtonsoft.Json
 * under the Spanish keys shown; null properties are left out.
 */
using Newtonsoft.Json;
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.QRCode
{
    public class InfoPerson
    {
        [JsonProperty("tipoDocumento", NullValueHandling = NullValueHandling.Ignore)]
        public string  DocumentType{get; set;}

        [JsonProperty("numDocumento", NullValueHandling = NullValueHandling.Ignore)]
        public string NumDocument { get; set; }

        [JsonProperty("numCelular", NullValueHandling = NullValueHandling.Ignore)]
        public string NumMobile { get; set; }

        /// <summary>
        /// numMobile defaults to an empty string, and only null is skipped, so an omitted number is
        /// still written as "numCelular": "".
        /// </summary>
        public InfoPerson(string documentType, string numDocument, string numMobile = "")
        {
            DocumentType = documentType;
            NumDocument = numDocument;
            NumMobile = numMobile;
        }
    }
}
