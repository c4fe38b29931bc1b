/*
 * A notification message with numeric severity and component codes, plus an optional label and
 * icon bytes. Both visibility flags start false, so the label and icon stay hidden until set.
 */
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.System
{
    public class Notification
    {
        public string MessageId { get; set; }
        public string Text { get; set; }
        public int Severity { get; set; }
        public int Component { get; set; }
        public string Label { get; set; }
        public byte[] Icon { get; set; }
        public bool LabelIsVisible { get; set; }
        public bool IconIsVisible { get; set; }
    }
}
