using SQLite;
using System;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// OwnerUserOwnerDevice.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("OwnersUsersOwnersDevices")]
    public class OwnerUserOwnerDevice: Table
    {
        /// <summary>
        /// Gets or sets the owner user.
        /// </summary>
        /// <value>
        /// The owner user.
        /// </value>
        public int OwnerUser { get; set; }

        /// <summary>
        /// Gets or sets the owner device.
        /// </summary>
        /// <value>
        /// The owner device.
        /// </value>
        public int OwnerDevice { get; set; }

        /// <summary>
        /// Gets or sets the last date updated.
        /// </summary>
        /// <value>
        /// The last date updated.
        /// </value>
        public DateTime? LastDateUpdated { get; set; }
    }
}
