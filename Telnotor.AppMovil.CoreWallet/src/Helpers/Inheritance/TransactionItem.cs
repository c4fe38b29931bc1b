/*
 * Holds the display data of one transaction row. The icon is left out of JSON, so only the string
 * fields are written or read.
 */
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Telnotor.AppMovil.CoreWallet.Helpers.Inheritance
{
    public class TransactionItem
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string Subtitle { get; set; }

        public string Url { get; set; }

        [JsonIgnore]
        public ImageSource Icon { get; set; }

        public string ColorCategory { get; set; }

    }
}
