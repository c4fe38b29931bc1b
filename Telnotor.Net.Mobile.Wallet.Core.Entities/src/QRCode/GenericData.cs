/*
 * A plain key/value pair of strings, used by AdditionalMerchantInformation.Channel.
 */
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.QRCode
{
    public class GenericData
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
