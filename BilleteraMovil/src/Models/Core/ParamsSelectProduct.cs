/*
 * Bundles callbacks for a product and account picker: one supplies the products, one runs after
 * the chosen product's account types are checked, and two receive the picked product or account
 * with its list item.
 */
using System;
using System.Collections.Generic;
using Telnotor.AppMovil.CoreWallet.Models.PopUp;
using Telnotor.Net.Mobile.Wallet.Core.Entities.System;

namespace BilleteraMovil.Models.Core
{
    /// <summary>
    /// Acciones con las que una vista elige producto y cuenta.
    /// </summary>
    public class ParamsSelectProduct
    {
        public Func<IEnumerable<Product>> ActionGetProducts { get; set; }
        public Action<AccountType> ActionAfterCheckAccountsTypeByProductSelected { get; set; }
        public Action<Product, ItemIconDescription> ActionActionalSelectProduct { get; set; }
        public Action<AccountType, ItemIconDescriptionEnchanced> ActionActionalSelectAccount { get; set; }
    }
}
