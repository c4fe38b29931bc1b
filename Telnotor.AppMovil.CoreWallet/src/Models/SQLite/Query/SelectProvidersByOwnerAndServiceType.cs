/*
 * Holds one row of two integer ids and two names, paired as Id_sp with Name_sp and Id_sst with
 * Name_sst.
 */
namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Query
{
    public class SelectProvidersByOwnerAndServiceType
    {
        public int Id_sp { get; set; }
        public string Name_sp { get; set; }
        public int Id_sst { get; set; }
        public string Name_sst { get; set; }
    }
}
