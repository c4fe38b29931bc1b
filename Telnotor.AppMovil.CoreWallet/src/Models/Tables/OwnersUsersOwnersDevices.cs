using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;
using System;

namespace Telnotor.AppMovil.CoreWallet.Models.Tables
{
    /// <summary>
    /// Modelo OwnersUsersOwnersDevices.
    /// </summary>
    [Table("OwnersUsersOwnersDevices")]
    public class OwnersUsersOwnersDevices : Table
    {
        /// <summary>
        /// Id OwnerUser
        /// </summary>
        public int OwnerUser { get; set; }
        /// <summary>
        /// Id OwnerDevice
        /// </summary>
        public int OwnerDevice { get; set; }
        /// <summary>
        /// Last Date Updated
        /// </summary>
        public DateTime? LastDateUpdated { get; set; }
    }
}
