/*
 * A product record with a label, icon bytes, the section it belongs to by id and name, and an
 * owner view id.
 */
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.System
{
    public class Product
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Label { get; set; }
        public byte[] Icon { get; set; }
        public int SectionId { get; set; }
        public string SectionName { get; set; }
        public int OwnerViewId { get; set; }
    }
}
