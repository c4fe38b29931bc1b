using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.Tables
{
    /// <summary>
    /// OwnersMessages table
    /// </summary>
    [Table("OwnersMessages")]
    public class OwnersMessages : Table
    {
        /// <summary>
        /// Owner Id of the owner
        /// </summary>
        public int Owner { get; set; }

        /// <summary>
        /// Message id of the owner
        /// </summary>
        public int Message { get; set; }

        /// <summary>
        /// Text of the message
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Severity of the message owner
        /// </summary>
        public int Severity { get; set; }

        /// <summary>
        /// Component of the message
        /// </summary>
        public int Component { get; set; }

        /// <summary>
        /// Owner label id
        /// </summary>
        public int? OwnerLabel { get; set; }

        /// <summary>
        /// Owner Icon
        /// </summary>
        public int? OwnerIcon { get; set; }

        /// <summary>
        /// Label visible
        /// </summary>
        public long? LabelVisible { get; set; }

        /// <summary>
        /// Icon visible
        /// </summary>
        public long? IconVisible { get; set; }
    }
}
