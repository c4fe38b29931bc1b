namespace BilleteraMovil.Models.Core
{
    /// <summary>
    /// Claves de la tarjeta digitadas por el usuario.
    /// </summary>
    public class ManageCardPin
    {
        public string Pin { get; set; }
        public string PinConfirm { get; set; }
        public string CurrentPin { get; set; }
    }
}
