/*
 * An onboarding slide with a title, a description and an image source type. The image is given
 * either as a Xamarin.Forms ImageSource or as a URL string.
 */
using Xamarin.Forms;

namespace Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls
{
    public class Onboarding
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string TypeImageSource { get; set; }
        public string Description { get; set; }
        public ImageSource ImageDescription { get; set; }
        public string UrlImageDescription { get; set; }
    }
}
