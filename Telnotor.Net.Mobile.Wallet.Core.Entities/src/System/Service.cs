/*
 * A service record with a label, icon bytes, an image URL, the section it belongs to, a category
 * code, and a JSON payload kept as a raw string.
 */
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.System
{
    public class Service
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Label { get; set; }
        public byte[] Icon { get; set; }
        public int SectionId { get; set; }
        public string SectionName { get; set; }
        public string URLImage { get; set; }
        public string JsonData { get; set; }
        public int CodeCategory { get; set; }
    }
}
