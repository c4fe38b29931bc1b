using Newtonsoft.Json;
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.QRCode
{
    /// <summary>
    /// Wraps one QR data string, set through the constructor.
    /// </summary>
    public class QrInformation
    {
        public string QrData { get; set; }

        public QrInformation(string qrData)
        {
            QrData = qrData;
        }


    }

    
}
