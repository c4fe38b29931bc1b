/*
 * Holds one pop-up item with a numeric and a string id, an image, and three description texts for
 * the upper, middle and bottom positions.
 */
using Xamarin.Forms;

namespace Telnotor.AppMovil.CoreWallet.Models.PopUp
{
    public class ItemIconDescriptionEnchanced
    {
        public int IdElement { get; set; }
        public string StringIdElement { get;  set; }
        public ImageSource ImgElement { get; set; }
        public string UpperDescriptionElement { get; set; }
        public string MiddleDescriptionElement { get; set; }
        public string BottomDescriptionElement { get; set; }
    }
}
