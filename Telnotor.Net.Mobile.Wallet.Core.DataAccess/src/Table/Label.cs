using Newtonsoft.Json;
using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// Label.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("Labels")]
    public class Label: Table
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the text label.
        /// </summary>
        /// <value>
        /// The text label.
        /// </value>
        [JsonProperty("Label"), Column("Label")]
        public string TextLabel { get; set; }
    }
}
