namespace BilleteraMovil.Models.Core.User
{
    /// <summary>
    /// Documento de la cuenta del usuario; DocumentType es el nombre del tipo de documento.
    /// </summary>
    public class UserAccountData
    {
        public string DocumentNumber { get; set; }
        public string DocumentType { get; set; }
    }
}
