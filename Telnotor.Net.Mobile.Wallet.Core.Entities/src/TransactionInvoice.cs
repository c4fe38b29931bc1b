/*
 * Holds a transaction receipt's values, all as strings, including date, hour and amount. Nothing
 * is parsed or formatted here, and unset fields stay null.
 */
namespace Telnotor.Net.Mobile.Wallet.Core.Entities
{
    public class TransactionInvoice
    {
        public string TransactionNumber { get; set; }
        public string Date { get; set; }
        public string Hour { get; set; }
        public string Product { get; set; }
        public string AccountRoot { get; set; }
        public string Amount { get; set; }
        public string Description { get; set; }
        public string ApprovalNumber { get; set; }
        public string PinNumber { get; set; }
        public string CellPhoneNumber { get; set; }        
    }
}
