/*
 * Holds the id, value and display text of one drop-list entry.
 */
namespace Telnotor.Net.Mobile.Wallet.Core.UserControl.LocalResources.Entities
{
    public class ItemDropList 
    {
        public string Id { get; set; }


        public string Value { get; set; }


        public string TextList { get; set; }
    }
}
