/*
 * Holds the additional-data fields of a QR code payment as plain strings. No member has a
 * serialization attribute, so any JSON written from it uses the property names as keys, and unset
 * fields stay null.
 */
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.QRCode
{
    public class AdditionalData
    {
        public string BillingNumber { get; set; }
        public string MobileNumber { get; set; }
        public string StoreLabel { get; set; }
        public string LoyaltyNumber { get; set; }
        public string ReferenceLabel { get; set; }
        public string CustomerLabel { get; set; }
        public string Terminal { get; set; }
        public string PorposeTransaction { get; set; }
        public string AdditionalConsumerDataRequest { get; set; }
        public string PaymentSystemSpecificTemplates { get; set; }
    }
}
