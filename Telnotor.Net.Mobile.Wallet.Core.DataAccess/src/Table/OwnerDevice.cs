using SQLite;
using System;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// OwnerDevice.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("OwnersDevices")]
    public class OwnerDevice: Table
    {
        /// <summary>
        /// Gets or sets the owner.
        /// </summary>
        /// <value>
        /// The owner.
        /// </value>
        public int Owner { get; set; }

        /// <summary>
        /// Gets or sets the device.
        /// </summary>
        /// <value>
        /// The device.
        /// </value>
        public int Device { get; set; }

        /// <summary>
        /// Gets or sets the last date updated.
        /// </summary>
        /// <value>
        /// The last date updated.
        /// </value>
        public DateTime? LastDateUpdated { get; set; }
    }
}
