/*
 * Holds the data for enrolling a destination account, with the holder's document kept as a nested
 * IdentificationDocument object.
 */
namespace BilleteraMovil.Models.BindingObject
{
    /// <summary>
    /// Inscripción de una cuenta destino.
    /// </summary>
    public class AccountRegistration
    {
        public string AccountNumber { get; set; }
        /// <summary>
        /// The selected account is kept both as a numeric id here and as a name in
        /// NameSelectedAccount, and the product is paired the same way.
        /// </summary>
        public int IdSelectedAccount { get; set; }
        public int IdSelectedProduct { get; set; }
        public IdentificationDocument IdentificationDocument { get; set; }
        public string NameSelectedAccount { get; set; }
        public string NameSelectedProduct { get; set; }
        public string Nickname { get; set; }
        public string TokenOTP { get; set; }
    }

    /// <summary>
    /// Documento de identidad del titular de una cuenta.
    /// </summary>
    public class IdentificationDocument
    {
        public string DocumentNumber { get; set; }
        public string AcronymDocumentType { get; set; }
        public int IdDocumentType { get; set; }
        public string DocumentType { get; set; }
    }
}
