using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;
using System;

namespace Telnotor.AppMovil.CoreWallet.Models.Tables
{
    /// <summary>
    /// Modelo OwnersDevices.
    /// </summary>
    [Table("OwnersDevices")]
    public class OwnersDevices : Table
    {
        /// <summary>
        /// Id Owner
        /// </summary>
        public int Owner { get; set; }
        /// <summary>
        /// Id Device
        /// </summary>
        public int Device { get; set; }
        /// <summary>
        /// Last Date Updated
        /// </summary>
        public DateTime? LastDateUpdated { get; set; }
    }
}
