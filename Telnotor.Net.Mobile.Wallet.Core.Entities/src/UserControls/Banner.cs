/*
 * A home banner entry whose ImageDescription is a Xamarin.Forms ImageSource, which ties this
 * entity to that UI library. TypeItemBanner takes its values from EnumTypeItemBanner.
 */
using Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators;
using Xamarin.Forms;

namespace Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls
{
    public class Banner
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string DescriptionButton { get; set; }
        public ImageSource ImageDescription { get; set; }
        public EnumTypeItemBanner TypeItemBanner { get; set; }
        public string NavigationView { get; set; }
        public int SelectedItemId { get; set; }
        public int OwnerObjectId { get; set; }
        public string SurveyNavigationView { get; set; }
    }
}
