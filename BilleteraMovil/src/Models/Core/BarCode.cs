using ZXing;

namespace BilleteraMovil.Models.Core
{
    /// <summary>
    /// Código de barras o QR de un token.
    /// </summary>
    public class BarCode
    {
        public string Token { get; set; }
        public BarcodeFormat Type { get; set; }
    }
}
