/*
 * Extends the shared user profile with an issue date, a support flag and a full name.
 */
namespace BilleteraMovil.Models.Core.User
{
    /// <summary>
    /// Perfil del usuario autenticado.
    /// </summary>
    public class UserProfile : Telnotor.Net.Mobile.Wallet.Core.Entities.System.UserProfile
    {
        public string DocumentIssueDate { get; set; }
        public bool SupportDataCredito { get; set; }
        /// <summary>
        /// A null name part becomes empty, leaving a stray space.
        /// </summary>
        public string FullName => FirstName + " " + LastName;
    }
}
