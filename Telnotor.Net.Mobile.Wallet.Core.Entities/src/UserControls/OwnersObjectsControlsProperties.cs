/*
 * A flat row that links a wallet, parent, control and owner object to one control property's name
 * and value. PropertyControl carries the same ids, with Name and Value in place of PropertyName
 * and PropertyValue.
 */
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls
{
    public class OwnersObjectsControlsProperties
    {
        public int Wallet { get; set; }
        public int Parent { get; set; }
        public int Control { get; set; }
        public int IdOwnersObjectsControlsProperties { get; set; }
        public int OwnerObject { get; set; }
        public int ControlProperty { get; set; }
        public string PropertyValue { get; set; }
        public string PropertyName { get; set; }
    }
}
