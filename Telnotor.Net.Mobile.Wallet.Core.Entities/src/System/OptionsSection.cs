/*
 * Describes a home option inside a section. It adds section, option, navigation and styling data
 * to the Id, Order and SurveyNavigationView inherited from BaseOptionHome.
 */
using Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls;

namespace Telnotor.Net.Mobile.Wallet.Core.Entities.System
{
    public class OptionsSection : BaseOptionHome
    {
        public string NavigationPageOfWallet { get; set; }
        public string Name { get; set; }
        public string ImageSource { get; set; }
        public string TypeImageSource { get; set; }
        public int SelectedItemId { get; set; }
        public string SelectedItemType { get; set; }
        public int SectionId { get; set; }
        public string SectionName { get; set; }
        public int OptionsId { get; set; }
        public string OptionName { get; set; }
        public string Label { get; set; }
        public byte[] Icon { get; set; }
        /// <summary>
        /// Colors default to six hex digits with no leading '#'. Sizes default to 30 for the icon
        /// and to the string "11" for the label, so any reader must accept a label size given as
        /// text.
        /// </summary>
        public string IconColor { get; set; } = "696969";
        public int IconSize { get; set; } = 30;
        public string LabelColor { get; set; } = "2f4f4f";
        public string LabelSize { get; set; } = "11";
    }
}
