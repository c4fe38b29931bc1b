/*
 * Holds one pop-up item: a numeric and a string id, an image, a description and a raw JSON string.
 */
using Xamarin.Forms;

namespace Telnotor.AppMovil.CoreWallet.Models.PopUp
{
    public class ItemIconDescription
    {
        public int IdElement { get; set; }
        public string StringIdElement { get; set; }
        public ImageSource ImgElement { get; set; }
        public string DescriptionElement { get; set; }
        public string JsonData { get; set; }
    }
}
