/*
 * A named property value of a control. Node keeps these in its Properties list and lifts out the
 * one named "Name".
 */
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls
{
	public class PropertyControl
	{
		public string Name { get; set; }
		public string Value { get; set; }
		public int OwnerObject { get; set; }
		public int ControlProperty { get; set; }
		public int IdOwnersObjectsControlsProperties { get; set; }
	}
}
