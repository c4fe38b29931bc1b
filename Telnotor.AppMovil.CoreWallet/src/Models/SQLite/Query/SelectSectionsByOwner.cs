/*
 * Holds one section row with name and order as strings. Label, Icon and View are nullable
 * integers, so null when absent.
 */
namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Query
{
    public class SelectSectionsByOwner
    {
        public string Name { get; set; }
        public string Order { get; set; }
        public int? Label { get; set; }
        public int? Icon { get; set; }
        public int? View { get; set; }
    }
}
