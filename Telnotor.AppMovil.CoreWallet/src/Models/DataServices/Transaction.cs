/*
 * Carries the fields of a financial transaction message as JSON, on top of the user fields
 * inherited from UserInfo. Every property declared here is a string marked to be left out when
 * null. So a request holds only the fields the caller set, and a response fills only the keys it
 * contains. Amounts, dates, codes and card data are all kept as text, so the serializer passes
 * them through unchanged and applies no number or date formatting.
 */
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Newtonsoft.Json;

namespace Telnotor.AppMovil.CoreWallet.Models.DataServices
{
    /// <summary>
    /// As a UserInfo, the JSON also carries documentType, DocumentNumber, PhoneNumber,
    /// applicationKey, TermsDate and Email. TermsDate is a non-nullable DateTime, so it is written
    /// even when never set.
    /// </summary>
    public class Transaction : UserInfo, Services.Configuration.IDataServices
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string AdditionalData { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string AdditionalRspData { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string AuthorizationRspCode { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string FromAcctType { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string InstitutionId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ResponseCode { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Token { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string MessageType { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string TransactionType { get; set; }

        /// <summary>
        /// Kept as a string rather than a DateTime, so no timezone or format conversion happens,
        /// unlike the inherited TermsDate.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string TransmissionDateTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string SequenceNum { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string AcquirerId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string TransactionId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string TerminalId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string CardAcceptorId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string CardAcceptorLocation { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ExtendedTranType { get; set; }

        /// <summary>
        /// Written under "DocumentType", which differs only in letter case from the "documentType"
        /// key inherited from UserInfo. They are separate properties with separate values, so set
        /// the one the receiving side reads.
        /// </summary>
        [JsonProperty("DocumentType", NullValueHandling = NullValueHandling.Ignore)]
        public string AcronymDocumentType { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string DocumentNum { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string PosConditionCode { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ProductAcctId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string OwnerId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string SettlementDate { get; set; }

        /// <summary>
        /// Kept as a string, so the amount is sent exactly as the caller formatted it, with no
        /// decimal conversion or rounding.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string AmountTran { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string CurrencyCode { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Payee { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string FromAcctId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string GeneralRef1 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string GeneralRef2 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string GeneralRef3 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ExtendedPaymentCode { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ToProductAcctId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ToAcctId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Pan { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string NotificationDestiny { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string KeyData { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string KeyInformation { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string NetworkMgmtCode { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string CardExpiryDate { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string PosEntryMode { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string MessageReasonCode { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ReceiptNum { get; set; }

        /// <summary>
        /// PinLength and the PIN block fields below are plain strings, so the serializer does no
        /// length or format checks. Their content is entirely up to the code that fills them.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string PinLength { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string PinBlockData { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string NewPinBlockData { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Ticket { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string OTP { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string FormData { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string OwnerUserOwnerDevice { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string QuickResponseCode { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string AdditionalSupplierInfo { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string AdditionalAmounts { get; set; }
    }
}
