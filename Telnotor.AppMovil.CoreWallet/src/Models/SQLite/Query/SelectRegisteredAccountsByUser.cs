/*
 * Holds one registered account row: nickname, internal identification, document number, label,
 * icon bytes, product-account id, and the integer OwnerProductOwnerAccountTypeDestination value.
 */
namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Query
{
    public class SelectRegisteredAccountsByUser
    {
        public string Id { get; set; }
        public string Nickname { get; set; }
        public int OwnerProductOwnerAccountTypeDestination { get; set; }
        public string InternalAccountIdentification { get; set; }
        public string ProductAccountId { get; set; }
        public string DocumentNumber { get; set; }
        public string Label { get; set; }
        public byte[] Icon { get; set; }
    }
}
