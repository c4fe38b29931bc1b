/*
 * Holds one service type provider row with id, name, label and icon bytes.
 */
namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Query
{
    public class SelectServicesTypesProviders
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Label { get; set; }
        public byte[] Icon { get; set; }
    }
}
