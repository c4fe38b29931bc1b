/*
 * A collection service record with its category code and a JSON payload held as a raw string.
 */
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.System
{
    public class CollectionService
    {
        public int Id { get; set; }
        public string ServiceName { get; set; }
        public int CodeCategory { get; set; }
        public string JsonData { get; set; }
    }
}
