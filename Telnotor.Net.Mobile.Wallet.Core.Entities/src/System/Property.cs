/*
 * A name/value string pair tied to an object by ObjectId.
 */
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.System
{
    public class Property
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string ObjectId { get; set; }
    }
}
