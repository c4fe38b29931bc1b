using Newtonsoft.Json;
using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// Device.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("Devices")]
    public class Device: Table
    {
        /// <summary>
        /// Gets or sets the device identifier.
        /// </summary>
        /// <value>
        /// The device identifier.
        /// </value>
        public string DeviceId { get; set; }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public string Model { get; set; }

        /// <summary>
        /// Gets or sets the manufacturer.
        /// </summary>
        /// <value>
        /// The manufacturer.
        /// </value>
        public string Manufacturer { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the os version.
        /// </summary>
        /// <value>
        /// The os version.
        /// </value>
        public string OsVersion { get; set; }

        /// <summary>
        /// Gets or sets the platform.
        /// </summary>
        /// <value>
        /// The platform.
        /// </value>
        public string Platform { get; set; }

        /// <summary>
        /// Gets or sets the peripheral.
        /// </summary>
        /// <value>
        /// Peripheral.
        /// </value>
        [JsonProperty("Device"),Column("Device")]
        public string Peripheral { get; set; }

        /// <summary>
        /// Gets or sets the type device.
        /// </summary>
        /// <value>
        /// The type device.
        /// </value>
        public string DeviceType { get; set; }
    }
}
