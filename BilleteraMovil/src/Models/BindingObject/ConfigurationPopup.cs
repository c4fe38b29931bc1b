/*
 * Extends the Banner base with the start popup's settings; the enable and button-visibility
 * switches are strings, not booleans, and DurationTime is the one numeric setting declared here.
 */
using Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls;

namespace BilleteraMovil.Models.BindingObject
{
    /// <summary>
    /// Configuración del popup de inicio (un banner con botones).
    /// </summary>
    public class ConfigurationPopup : Banner
    {
        public string Enabled { get; set; }
        public string DescriptionActionButton { get; set; }
        public string ShowActionButton { get; set; }
        public string ShowCloseButton { get; set; }
        public string ColorActionDescription { get; set; }
        public string ColorActionButton { get; set; }
        public string ColorCloseX { get; set; }
        public string ColorCloseButton { get; set; }
        public int DurationTime { get; set; }
    }
}
