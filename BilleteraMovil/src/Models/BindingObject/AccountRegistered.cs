namespace BilleteraMovil.Models.BindingObject
{
    /// <summary>
    /// Cuenta inscrita tal como la devuelve el servicio getaccounts.
    /// </summary>
    public class AccountRegistered
    {
        public string Id { get; set; }
        public string ProductAccountId { get; set; }
        public string InternalAccountIdentification { get; set; }
        public string OwnerProductAccountTypeDestination { get; set; }
        public string Nickname { get; set; }
    }
}
