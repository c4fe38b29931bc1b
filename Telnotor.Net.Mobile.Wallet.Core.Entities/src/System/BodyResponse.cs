/*
 * Maps the body of a ticket response, whose JSON keys are Spanish words. Trace has no attribute
 * and Pin gives no name, so both use their property names as keys.
 */
using Newtonsoft.Json;

namespace Telnotor.Net.Mobile.Wallet.Core.Entities.System
{
    public class BodyResponse
    {
        [JsonProperty("Fecha")]
        public string Date { get; set; }
        [JsonProperty("Hora")]
        public string Hour { get; set; }
        [JsonProperty("Aprobacion")]
        public string Approval { get; set; }
        public string Trace { get; set; }
        [JsonProperty("Valor")]
        public string Value { get; set; }
        [JsonProperty("Numero", NullValueHandling = NullValueHandling.Ignore)]
        public string Number { get; set; }
        /// <summary>
        /// Only Number, Pin, AgreementCode and Agreement are left out when null; Date, Hour,
        /// Approval, Trace and Value are written as null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Pin { get; set; }
        /// <summary>
        /// The key "Cod. Convenio" contains a space and a period, so only an explicit JsonProperty
        /// name can match it.
        /// </summary>
        [JsonProperty("Cod. Convenio", NullValueHandling = NullValueHandling.Ignore)]
        public string AgreementCode { get; set; }
        [JsonProperty("Convenio", NullValueHandling = NullValueHandling.Ignore)]
        public string Agreement { get; set; }
    }
}
