namespace Telnotor.Net.Mobile.Wallet.Core.Entities.QRCode
{
    /// <summary>
    /// Holds the fields of a QR code. The constructor creates MerchantInformation, Transaction and
    /// AdditionalData, which in turn create their own nested parts, so callers can fill in nested
    /// values without building each level first.
    /// </summary>
    public class QRData
    {
        public string IndicatorEMV { get; set; }
        public string QRType { get; set; }
        public MerchantInformation MerchantInformation { get; set; }
        public string CRC { get; set; }
        public Transaction Transaction { get; set; }
        public AdditionalData AdditionalData { get; set; }

        public QRData() : base()
        {
            this.MerchantInformation = new MerchantInformation();
            this.Transaction = new Transaction();            
            this.AdditionalData = new AdditionalData();
        }
    }
}
