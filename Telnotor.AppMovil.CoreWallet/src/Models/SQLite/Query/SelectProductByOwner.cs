/*
 * Holds one product row with name, label and icon bytes, plus the id and name of its section and
 * the OwnerView value.
 */
namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Query
{
    public class SelectProductByOwner
    {
        public string ProductId { get; set; }
        public string ProductName { get; set; }
        public string Label { get; set; }
        public byte[] Icon { get; set; }
        public string SectionId { get; set; }
        public string SectionName { get; set; }
        public string OwnerView { get;  set; }
    }
}
