/*
 * Holds one account with every value as a string: type id and name, number, card number, names,
 * short name, background color, source account id, limit, available balance, minimum and full
 * payment, and next payment date. It extends TransactionItem.
 */
using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;

namespace Telnotor.AppMovil.CoreWallet.Models.General
{
    public class AppAccountType : TransactionItem
    {
        public string TypeId { get; set; }
        public string TypeName { get; set; }
        public string Number { get; set; }
        public string TotalLimit { get; set; }
        public string AvailableDalance { get; set; }
        public string MinimumPayment { get; set; }
        public string FullPayment { get; set; }
        public string ShortName { get; set; }
        public string BackgroundColor { get; set; }
        public string SourceAccountId { get; set; }
        public string NameProduct { get; set; }
        public string CardNumber { get; set; }
        public string Name { get; set; }
        public string DateNextPayment { get; set; }
    }
}
