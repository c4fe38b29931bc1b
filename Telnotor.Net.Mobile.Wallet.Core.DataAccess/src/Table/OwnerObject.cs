using SQLite;
using System;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// OwnerObject.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("OwnersObjects")]
    public class OwnerObject: Table
    {
        /// <summary>
        /// Gets or sets the owner.
        /// </summary>
        /// <value>
        /// The owner.
        /// </value>
        public int Owner { get; set; }

        /// <summary>
        /// Gets or sets the object.
        /// </summary>
        /// <value>
        /// The object.
        /// </value>
        public int Object { get; set; }
    }
}
