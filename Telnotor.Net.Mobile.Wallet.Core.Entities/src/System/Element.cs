/*
 * A UI element record whose Type comes from the TypeElement enum in the Enumerators namespace.
 */
using Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators;

namespace Telnotor.Net.Mobile.Wallet.Core.Entities.System
{
    public class Element
    {
        public TypeElement Type { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
    }
}
