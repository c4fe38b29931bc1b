namespace Telnotor.Net.Mobile.Wallet.Core.Entities.QRCode
{
    /// <summary>
    /// Joins an amount string and an institution id with the QuickResponseCode payload, storing all
    /// three as given with no checks.
    /// </summary>
    public class TransactionWithQr
    {
        public string AmountTran { get; set; }
        public string InstitutionId { get; set; }
        public QuickResponseCode QuickResponseCode { get; set; }

        public TransactionWithQr(string amountTran, string institutionId, QuickResponseCode quickResponseCode)
        {
            AmountTran = amountTran;
            InstitutionId = institutionId;
            QuickResponseCode = quickResponseCode;
        }
    }
}
