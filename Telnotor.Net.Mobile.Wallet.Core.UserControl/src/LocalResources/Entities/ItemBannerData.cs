/*
 * Banner data type that adds no members beyond those of Banner.
 */
using Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls;

namespace Telnotor.Net.Mobile.Wallet.Core.UserControl.LocalResources.Entities
{
    public class ItemBannerData : Banner
    {
        public ItemBannerData()
        {
        }
    }
}
