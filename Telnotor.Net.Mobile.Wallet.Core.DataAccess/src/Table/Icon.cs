using Newtonsoft.Json;
using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// Icon.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("Icons")]
    public class Icon: Table
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the icon bytes.
        /// </summary>
        /// <value>
        /// The icon bytes.
        /// </value>
        [JsonProperty("Icon"), Column("Icon")]
        public byte[] IconBytesArray { get; set; }
    }
}
