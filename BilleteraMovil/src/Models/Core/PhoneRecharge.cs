/*
 * Collects a mobile recharge: the operator by id and name, the phone number, the decimal amount,
 * the origin product and account by id and name, and the OTP token.
 */
namespace BilleteraMovil.Models.Core
{
    /// <summary>
    /// Recarga de celular: operador, número, valor y cuenta de origen.
    /// </summary>
    public class PhoneRecharge
    {
        public decimal AmountRecharge { get; set; }
        public int IdSelectedAccount { get; set; }
        public int IdSelectedMobileOperator { get; set; }
        public int IdSelectedProduct { get; set; }
        public string NameSelectedProduct { get; set; }
        public string NameSelectedAccount { get; set; }
        public string NameServiceProvider { get; set; }
        public string PhoneNumber { get; set; }
        public string ServiceProvider { get; set; }
        public string TokenOTP { get; set; }
    }
}
