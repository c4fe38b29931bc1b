/*
 * A plain account-type record with ids, name, label and icon bytes, plus the product and owner ids
 * it links to. It has no behavior.
 */
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.System
{
    public class AccountType
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Label { get; set; }
        public byte[] Icon { get; set; }
        public int ProductId { get; set; }
        public int ProductAccountId { get; set; }
        public int OwnerProductOwnerAccountTypeOriginId { get; set; }
    }
}
