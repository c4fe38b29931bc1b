using Newtonsoft.Json;

namespace Telnotor.Net.Mobile.Wallet.Core.Entities.QRCode
{
    /// <summary>
    /// Pairs the selected product and account as strings; the constructor takes the product first,
    /// then the account.
    /// </summary>
    public class TransactionInformation
    {
        public string SelectedProduct { get; set; }

        public string SelectedAccount { get; set; }

        public TransactionInformation(string selectedProduct, string selectedAccount)
        {
            SelectedAccount = selectedAccount;
            SelectedProduct = selectedProduct;
        }
    }
}
