/*
 * Gathers what a transfer to a registered account needs: the origin product and account by numeric
 * id and name, the destination by string ids, number and name, the amount and the OTP token.
 */
namespace BilleteraMovil.Models.BindingObject
{
    /// <summary>
    /// Transferencia a una cuenta inscrita.
    /// </summary>
    public class TransferBetweenAccounts
    {
        public string AccountNumberDestinations { get; set; }
        /// <summary>
        /// Decimal keeps the amount exact for money.
        /// </summary>
        public decimal AmountTransfer { get; set; }
        public int IdSelectedAccount { get; set; }
        public string IdSelectedAccountDestinations { get; set; }
        public int IdSelectedProduct { get; set; }
        public string NameSelectedAccount { get; set; }
        public string NameSelectedAccountDestinations { get; set; }
        public string NameSelectedProduct { get; set; }
        public string ToProductAcctIdSelectedAccountDestinations { get; set; }
        public string TokenOTP { get; set; }
        public string idOwnerProductOwnerAccountTypeOrigin { get; set; }
    }
}
