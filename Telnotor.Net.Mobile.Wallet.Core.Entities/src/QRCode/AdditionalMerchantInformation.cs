/*
 * Groups a QR code's merchant details as strings, except Channel, which is a GenericData key/value
 * pair rather than a single value. No member has a default, so unset ones stay null.
 */
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.QRCode
{
    public class AdditionalMerchantInformation
    {
        public string MCC { get; set; }
        public string CountryCode { get; set; }
        public string MerchantName { get; set; }
        public string CityCode { get; set; }
        public string PostalCode { get; set; }
        public GenericData Channel { get; set; }
        public string Language { get; set; }
        public string MerchantNameLanguageAlternate { get; set; }
        public string CityLanguageAlternate { get; set; }
    }
}
