/*
 * Holds the full set of transaction message fields exchanged with the web services, on top of the
 * inherited UserInfo identity fields. Each field is a string and is left out of JSON when null, so
 * a message carries only the fields set for it. Fields with no explicit name use the property name
 * as their key.
 */
using Telnotor.Net.Mobile.Wallet.Core.Entities.System;
using Newtonsoft.Json;
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.WebServices
{
    /// <summary>
    /// Deriving from UserInfo brings in documentType, DocumentNumber, PhoneNumber, applicationKey,
    /// TermsDate and Email, alongside this class's own document fields.
    /// </summary>
    public class TransactionPostilion : UserInfo
    {
        /// <summary>
        /// AdditionalData here is a plain string, not the QRCode AdditionalData class. Any
        /// structured content must already be serialized into text before it is assigned.
        /// </summary>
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
        /// This is written under "DocumentType", which differs only in letter case from the
        /// inherited "documentType" key, so both can appear in one message. Keep the names distinct
        /// when renaming either.
        /// </summary>
        [JsonProperty("DocumentType", NullValueHandling = NullValueHandling.Ignore)]
        public string AcronymDocumentType { get; set; }
        /// <summary>
        /// DocumentNum is a separate key from the inherited DocumentNumber, so setting one does not
        /// set the other.
        /// </summary>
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
        /// Amounts, dates and codes are strings, so their text goes out exactly as set: "0010"
        /// stays "0010" and is not turned into 10.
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
        /// Only null is left out, so an empty string assigned to this or any other field here is
        /// still written as "".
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
        /// <summary>
        /// Nothing in this class sets a default. A new, untouched instance therefore serializes to
        /// the inherited "TermsDate" key alone, holding DateTime.MinValue.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string OwnerUserOwnerDevice { get; set; }
    }
}
