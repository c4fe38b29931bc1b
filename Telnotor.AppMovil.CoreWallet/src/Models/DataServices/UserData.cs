/*
 * Holds a user's document type and number, last and first name, email and a SupportDataCredito
 * flag. Json.NET reads and writes them under the keys named in each attribute, and leaves out null
 * strings when writing.
 */
using Newtonsoft.Json;

namespace Telnotor.AppMovil.CoreWallet.Models.DataServices
{
    public class UserData
    {
        /// <summary>
        /// The JSON keys are DocumenType and DocumenNumber exactly as spelled here, so the key and
        /// property names differ.
        /// </summary>
        [JsonProperty(PropertyName = "DocumenType", NullValueHandling = NullValueHandling.Ignore)]
        public string DocumentType { get; set; }

        [JsonProperty(PropertyName = "DocumenNumber", NullValueHandling = NullValueHandling.Ignore)]
        public string DocumentNumber { get; set; }

        [JsonProperty(PropertyName = "LastName", NullValueHandling = NullValueHandling.Ignore)]
        public string LastName { get; set; }

        [JsonProperty(PropertyName = "FirstName", NullValueHandling = NullValueHandling.Ignore)]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "EmailPersonal", NullValueHandling = NullValueHandling.Ignore)]
        public string Email { get; set; }

        /// <summary>
        /// A bool is never null, so the ignore setting never drops this key.
        /// </summary>
        [JsonProperty(PropertyName = "SupportDataCredito", NullValueHandling = NullValueHandling.Ignore)]
        public bool SupportDataCredito { get; set; }
    }
}
