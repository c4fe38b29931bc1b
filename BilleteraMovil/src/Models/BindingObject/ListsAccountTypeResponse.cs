using System.Collections.Generic;
using Telnotor.AppMovil.CoreWallet.Models.General;
using Telnotor.Net.Mobile.Wallet.Core.Entities.System;

namespace BilleteraMovil.Models.BindingObject
{
    /// <summary>
    /// Cuentas del producto que devuelve el servicio y tipos de cuenta de la base de datos.
    /// </summary>
    public class ListsAccountTypeResponse
    {
        public List<AppAccountType> ListAccountServices { get; set; }
        public List<AccountType> AccountsTypesInBD { get; set; }
    }
}
