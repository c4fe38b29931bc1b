/*
 * Holds the app's service settings as plain properties: app keys and secret key, card acceptor and
 * acquirer ids, web service URLs and resource, and currency and POS condition codes. It also keeps
 * an initialization vector, a flag for integrating data encryption, the transaction name and key,
 * and App Center keys for Android and iOS. TimeoutSeconds is a whole number of seconds.
 */
namespace Telnotor.AppMovil.CoreWallet.Models.Services.Configuration
{
    public class ConfigurationParameters
    {
        public string TelnotorWalletAppKey { get; set; }
        public string AppKey { get; set; }
        public string AppSecretKey { get; set; }
        public string CardAcceptorId { get; set; }
        public string AcquirerId { get; set; }
        public string Resource { get; set; }
        public string UrlWebServices { get; set; }
        public int TimeoutSeconds { get; set; }
        public string RequestURL { get; set; }
        public string CardAcceptorLocation { get; set; }
        public string OwnerId { get; set; }
        public string PosConditionCode { get; set; }
        public string CurrencyCode { get; set; }
        public string InitializationVector { get; set; }
        public string TransactionAppKey { get; set; }
        public bool IntegrateDataEncryption { get; set; }
        public string TransactionName { get; set; }
        public string AppCenterKeyAndroid { get; set; }
        public string AppCenterKeyIOS { get; set; }
    }
}
