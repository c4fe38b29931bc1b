/*
 * Holds one URL row: its id, its name and the address string.
 */
namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Query
{
    public class SelectUrlsByView
    {
        public string IdUrl { get; set; }
        public string NameUrl { get; set; }
        public string Url { get; set; }
    }
}
