/*
 * Holds one query row pairing a product id with an account type, plus its name, product-account
 * id, label and icon bytes.
 */
namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Query
{
    public class SelectAccountTypeByProduct
    {
        public string ProductId { get; set; }
        public string AccountType { get; set; }
        public string Name { get; set; }
        public string ProductAccountId { get; set; }
        public string Label { get; set; }
        public byte[] Icon { get; set; }
    }
}
