/*
 * Holds one movement with card number, description, value, place, transaction type and its name,
 * date and time, all kept as strings. It extends TransactionItem.
 */
using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;

namespace Telnotor.AppMovil.CoreWallet.Models.General
{
    public class AppMovement : TransactionItem
    {
        public string CardNumber { get; set; }
        public string Description { get; set; }
        public string ValueTransaction { get; set; }
        public string PlaceTransaction { get; set; }
        public string TypeTransaction { get; set; }
        public string NameTypeTransaction { get; set; }
        public string DateTimeTransaction { get; set; }
        public string TimeTransaction { get; set; }
    }
}
