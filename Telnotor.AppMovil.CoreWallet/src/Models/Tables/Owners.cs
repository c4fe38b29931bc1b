using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.Tables
{
    /// <summary>
    /// Owners table
    /// </summary>
    [Table("Owners")]
    public class Owners : Table
    {
        /// <summary>
        /// Owner Id of the owner
        /// </summary>
        public string OwnerId { get; set; }

        /// <summary>
        /// Name of the the owner
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///  NIT of the the owner
        /// </summary>
        public int NIT { get; set; }

        /// <summary>
        ///  DV of the the owner
        /// </summary>
        public int DV { get; set; }

        /// <summary>
        /// Application key of the owner
        /// </summary>
        public string ApplicationKey { get; set; }

        /// <summary>
        /// Session timeout of the owner
        /// </summary>
        public string SessionTimeOut { get; set; }

        /// <summary>
        /// Transaction timeout of the owner
        /// </summary>
        public string TransactionTimeOut { get; set; }


    }
}
