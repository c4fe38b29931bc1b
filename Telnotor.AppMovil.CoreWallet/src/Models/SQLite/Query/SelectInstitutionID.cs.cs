/*
 * Holds the single InstitutionID string that one query returns.
 */
namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Query
{
    public class SelectInstitutionID
    {
        public string InstitutionID { get; set; }
    }
}
