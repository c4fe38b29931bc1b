namespace BilleteraMovil.Models.BindingObject
{
    /// <summary>
    /// Opción del menú de transferencias.
    /// </summary>
    public class TransferOption
    {
        public int IdElement { get; set; }
        public string Label { get; set; }
        public string ImageSource { get; set; }
        public string TypeImageSource { get; set; }
        public string IconColor { get; set; }
        public int IconSize { get; set; }
    }

    /// <summary>
    /// Opciones del menú de transferencias, en el orden en que se guardan.
    /// </summary>
    public enum TransferActions
    {
        AccountRegistration = 1,
        RegisteredAccounts = 2,
        TransferBetweeEnrolled = 3
    }
}
