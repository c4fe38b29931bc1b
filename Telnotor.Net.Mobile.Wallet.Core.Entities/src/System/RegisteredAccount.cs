/*
 * A registered account record whose Id is a string, not an int. It holds the destination
 * owner-product-account-type id beside its product account id.
 */
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.System
{
    public class RegisteredAccount
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string InternalAccountIdentification { get; set; }
        public int OwnerProductOwnerAccountTypeDestinationId { get; set; }
        public int ProductAccountId { get; set; }
        public string Label { get; set; }
        public byte[] Icon { get; set; }
    }
}
