/*
 * A tab bar entry that adds a title, a navigation view, an icon and an option id to the id, order
 * and survey view it inherits from BaseOptionHome.
 */
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls
{
    public class Tabbar : BaseOptionHome
    {
        public string Title { get; set; }
        public string NavigationView { get; set; }
        public string Icontab { get; set; }
        public int OptionId { get; set; }
    }
}
