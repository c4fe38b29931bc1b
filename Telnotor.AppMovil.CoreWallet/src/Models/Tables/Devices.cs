using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.Tables
{
    /// <summary>
    /// Devices table
    /// </summary>
    [Table("Devices")]
    public class Devices : Table
    {
        /// <summary>
        /// Device id
        /// </summary>
        public string DeviceId { get; set; }

        /// <summary>
        /// Device's model
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// Device's manufacturer
        /// </summary>
        public string Manufacturer { get; set; }

        /// <summary>
        /// Device's name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Device's Os Version
        /// </summary>
        public string OsVersion { get; set; }

        /// <summary>
        /// Device platform
        /// </summary>
        public string Platform { get; set; }

        /// <summary>
        /// Device 
        /// </summary>
        public string Device { get; set; }

        /// <summary>
        /// Device type
        /// </summary>
        public string DeviceType { get; set; }
    }
}
