/*
 * Point-of-interaction data for a QR payment, written to JSON under Spanish keys, with null
 * properties left out. The constructor stores most values as given, so a null argument drops its
 * key from the output.
 */
using Newtonsoft.Json;
using System;
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.QRCode
{
    public class InfoPointInteraction
    {
        [JsonProperty("tipoDispositivo", NullValueHandling = NullValueHandling.Ignore)]
        public string DeviceType { get; set; }

        [JsonProperty("tipoQR", NullValueHandling = NullValueHandling.Ignore)]
        public string QRType { get; set; }

        [JsonProperty("idTerminal", NullValueHandling = NullValueHandling.Ignore)]
        public string TerminalId { get; set; }

        [JsonProperty("codigoUnico", NullValueHandling = NullValueHandling.Ignore)]
        public string UniqueCode { get; set; }

        [JsonProperty("codigoUnicoAgregador", NullValueHandling = NullValueHandling.Ignore)]
        public string UniqueAggregatorCode { get; set; }

        [JsonProperty("idTransaccionTerminal", NullValueHandling = NullValueHandling.Ignore)]
        public string TerminalTransactionId { get; set; }

        [JsonProperty("modoCapturaPAN", NullValueHandling = NullValueHandling.Ignore)]
        public string ModeCatchPAN { get; set; }

        [JsonProperty("capacidadPIN", NullValueHandling = NullValueHandling.Ignore)]
        public string CapacityPIN { get; set; }

        [JsonProperty("codigoSeguridad", NullValueHandling = NullValueHandling.Ignore)]
        public string SecurityCode { get; set; }

        /// <summary>
        /// capacityPIN comes last and is optional, defaulting to "Desconocido", so its key is
        /// always written unless a caller passes null explicitly.
        /// </summary>
        public InfoPointInteraction(string deviceType, string qrType, string terminalId, string uniqueCode, string uniqueAggregatorCode, string terminalTransactionId, string modeCatchPAN, string securityCode, string capacityPIN = "Desconocido")
        {
            DeviceType = deviceType;
            QRType = qrType;
            TerminalId = terminalId;
            UniqueCode = uniqueCode;
            TerminalTransactionId = terminalTransactionId;
            ModeCatchPAN = modeCatchPAN;
            CapacityPIN = capacityPIN;
            // Both null and empty become an empty string, so "codigoUnicoAgregador" is always
            // written; the same holds for "codigoSeguridad" below.
            UniqueAggregatorCode = String.IsNullOrEmpty(uniqueAggregatorCode) ? String.Empty : uniqueAggregatorCode;
            SecurityCode = String.IsNullOrEmpty(securityCode) ? String.Empty : securityCode;
        }
    }
}
