namespace Telnotor.Net.Mobile.Wallet.Core.Entities.QRCode
{
    /// <summary>
    /// Merchant fields of a QR code; the constructor creates AdditionalMerchantInformation, while
    /// both GenericData properties stay null.
    /// </summary>
    public class MerchantInformation
    {
        public GenericData IdAcquirer { get; set; }
        public GenericData UniqueMerchantCode { get; set; }
        public string AggregatorMerchantCode { get; set; }
        public AdditionalMerchantInformation AdditionalMerchantInformation { get; set; }

        public MerchantInformation() : base()
        {
            this.AdditionalMerchantInformation = new AdditionalMerchantInformation();
        }
    }
}
