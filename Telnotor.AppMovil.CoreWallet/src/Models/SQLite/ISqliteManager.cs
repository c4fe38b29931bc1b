namespace Telnotor.AppMovil.CoreWallet.Models.SQLite
{
    /// <summary>
    /// Platform service (DependencyService) that opens and removes the local database file.
    /// </summary>
    public interface ISqliteManager
    {
        global::SQLite.SQLiteConnection DbConnection();

        bool RemoveDbLocal();
    }
}
