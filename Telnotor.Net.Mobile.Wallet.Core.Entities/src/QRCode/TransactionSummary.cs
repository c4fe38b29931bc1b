namespace Telnotor.Net.Mobile.Wallet.Core.Entities.QRCode
{
    /// <summary>
    /// Summary values of a completed QR transaction, shown as strings except for the cost (a
    /// double) and the dynamic-QR flag.
    /// </summary>
    public class TransactionSummary
    {
        public string TransactionNumber { get; set; }

        public string Date { get; set; }

        public string OriginProduct { get; set; }

        public string RootAccount { get; set; }

        public string Amount { get; set; }

        public double TransactionCost { get; set; }

        public string QrConsecutive { get; set; }

        public string MerchantName { get; set; }
        
        public bool IsDynamicQr { get; set; }

        public string IVA { get; set; }

        public string IAC { get; set; }
        /// <summary>
        /// Parameter order differs from property order: isDynamicQr and transactionCost follow
        /// merchantName, and the optional consecutive, IVA and IAC default to empty strings rather
        /// than null. A positional call must therefore follow this list, not the property order.
        /// </summary>
        public TransactionSummary(string transactionNumber, string date, string originProduct, 
                                  string rootAccount, string amount, string merchantName, 
                                  bool isDynamicQr, double transactionCost, 
                                  string qrConsecutive = "", string iva = "", string iac = "")
        {
            TransactionNumber = transactionNumber;
            Date = date;
            OriginProduct = originProduct;
            RootAccount = rootAccount;
            Amount = amount;
            TransactionCost = transactionCost;
            MerchantName = merchantName;
            IsDynamicQr = isDynamicQr;
            QrConsecutive = qrConsecutive;
            IVA = iva;
            IAC = iac;
        }
    }
}
