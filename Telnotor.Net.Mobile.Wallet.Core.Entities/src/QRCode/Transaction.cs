namespace Telnotor.Net.Mobile.Wallet.Core.Entities.QRCode
{
    /// <summary>
    /// Transaction fields of a QR code, with amounts, tip and currency kept as strings. The
    /// constructor creates Taxes, so its members can be set at once, while both GenericData
    /// properties stay null.
    /// </summary>
    public class Transaction
    {
        public GenericData SeqTransaction { get; set; }
        public GenericData SecurityField { get; set; }
        public Taxes Taxes { get; set; }
        public string TipIndicator { get; set; }
        public string Tip { get; set; }
        public string TipPercent { get; set; }
        public string CurrencyCode { get; set; }
        public string TransactionAmount { get; set; }

        public Transaction() : base()
        {
            this.Taxes = new Taxes();            
        }
    }
}
