/*
 * Maps this class to the SQLite table Stores, adding a Name column to those of the Table base.
 */
using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables
{
    [Table("Stores")]
    public class Stores : Table
    {
        public string Name { get; set; }
    }
}
