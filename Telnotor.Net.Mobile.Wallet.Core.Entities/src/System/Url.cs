/*
 * A named URL record with an integer id and a description.
 */
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.System
{
    public class Url
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
