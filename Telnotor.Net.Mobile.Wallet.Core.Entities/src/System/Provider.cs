/*
 * A provider record. ServiceId is nullable, so it may be unset, and the image can come as icon
 * bytes or as a URL string.
 */
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.System
{
    public class Provider
    {
        public int Id { get; set; }
        public int ServicesProviderId { get; set; }
        public string Name { get; set; }
        public string Label { get; set; }
        public int? ServiceId { get; set; }
        public byte[] Icon { get; set; }
        public string URLImage { get; set; }
    }
}
