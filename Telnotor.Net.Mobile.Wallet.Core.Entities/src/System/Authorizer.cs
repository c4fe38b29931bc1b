/*
 * An authorizer record. Default is a nullable bool, so it can be true, false or unset.
 */
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.System
{
    public class Authorizer
    {
        public int Id { get; set; }
        public string InstitutionId { get; set; }
        public string Name { get; set; }
        public bool? Default { get; set; }
    }
}
