/*
 * A plain record pairing a control id with its parent, owner object, an integer value and a name.
 */
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls
{
    public class ParentByIdControl
    {
        public int Id { get; set; }
        public int Parent { get; set; }
        public int OwnerObject { get; set; }
        public int Value { get; set; }
        public string Name { get; set; }
    }
}
