/*
 * Holds one service subtype row: its id and name, both as strings.
 */
namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Query
{
    public class SelectServicesSubTypes
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
