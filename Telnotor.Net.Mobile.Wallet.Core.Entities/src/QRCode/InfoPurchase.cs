/*
 * Purchase amounts and references for a QR payment, written to JSON under Spanish keys with null
 * properties left out.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Telnotor.Net.Mobile.Wallet.Core.Entities.QRCode
{
    public class InfoPurchase
    {

        /// <summary>
        /// A double can't be null, so NullValueHandling has no effect here and "montoTotal" is
        /// always written, even when it is 0.
        /// </summary>
        [JsonProperty("montoTotal", NullValueHandling = NullValueHandling.Ignore)]
        public double TotalAmount { get; set; }
        
        [JsonProperty("codMoneda", NullValueHandling = NullValueHandling.Ignore)]
        public string CodCurrency { get; set; }
        
        [JsonProperty("referencia", NullValueHandling = NullValueHandling.Ignore)]
        public string Reference { get; set; }

        [JsonProperty("numFactura", NullValueHandling = NullValueHandling.Ignore)]
        public string NumInvoice { get; set; }

        [JsonProperty("numLealtad", NullValueHandling = NullValueHandling.Ignore)]
        public string NumLoyalty { get; set; }
            
        [JsonProperty("impuestos", NullValueHandling = NullValueHandling.Ignore)]
        public List<object> Taxes { get; set; }
            
        [JsonProperty("montosAdicionales", NullValueHandling = NullValueHandling.Ignore)]
        public List<object> AdditionalAmounts { get; set; }

        public InfoPurchase(double totalAmount, string codCurrency, List<object> taxes, List<object> additionalAmounts, string reference, string numInvoice, string numLoyalty)
        {
            TotalAmount = totalAmount;
            CodCurrency = codCurrency;
            // The tax and additional-amount lists are stored as given; a null list drops its key,
            // while an empty list is written as [].
            Taxes = taxes;
            AdditionalAmounts = additionalAmounts;
            // Null becomes an empty string, so for example a null reference still yields
            // "referencia": "". The invoice and loyalty numbers below are handled the same way.
            Reference = string.IsNullOrEmpty(reference) ? string.Empty : reference;
            NumInvoice = string.IsNullOrEmpty(numInvoice) ? string.Empty : numInvoice;
            NumLoyalty = string.IsNullOrEmpty(numLoyalty) ? string.Empty : numLoyalty;
        }
    }
}
