/*
 * Serves as the base for SQLite-net tables, giving each row a string Id as its primary key.
 */
using SQLite;
namespace Telnotor.AppMovil.CoreWallet.Helpers.Inheritance
{
    public class Table
    {
        [PrimaryKey]
        public string Id { get; set; }
    }
}
