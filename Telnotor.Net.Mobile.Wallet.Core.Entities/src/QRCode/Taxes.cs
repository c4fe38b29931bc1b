namespace Telnotor.Net.Mobile.Wallet.Core.Entities.QRCode
{
    /// <summary>
    /// Holds five tax values as GenericData; no constructor sets them, so all start null.
    /// </summary>
    public class Taxes
    {
        public GenericData IVACondition { get; set;}
        public GenericData IVA { get; set;}
        public GenericData IVABase { get; set;}
        public GenericData INCCondition { get; set;}
        public GenericData INC { get; set; }
    }
}
