/*
 * Turns an AccountType into the string-based row of its base class and adds the balance and query
 * date for display.
 */
using Telnotor.AppMovil.CoreWallet.Models.SQLite.Query;
using Telnotor.Net.Mobile.Wallet.Core.Entities.System;

namespace BilleteraMovil.Models.Core
{
    /// <summary>
    /// Tipo de cuenta de un producto con el saldo consultado.
    /// </summary>
    public class SelectAccountTypeByProductWithBalance : SelectAccountTypeByProduct
    {
        public SelectAccountTypeByProductWithBalance(AccountType accountType)
        {
            // A null accountType throws here.
            ProductId = accountType.ProductId.ToString();
            // AccountType gets the same ProductAccountId text as ProductAccountId on the next
            // line, not a separate type code.
            AccountType = accountType.ProductAccountId.ToString();
            ProductAccountId = accountType.ProductAccountId.ToString();
            Name = accountType.Name;
            Label = accountType.Label;
            Icon = accountType.Icon;
        }

        public string Balance { get; set; }
        public string DateQuery { get; set; }
    }
}
