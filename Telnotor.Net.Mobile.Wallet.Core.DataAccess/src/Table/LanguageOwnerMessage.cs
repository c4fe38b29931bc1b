using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// LanguageOwnerMessage.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("LanguagesOwnersMessages")]
    public class LanguageOwnerMessage: Table
    {
        /// <summary>
        /// Gets or sets the owner message.
        /// </summary>
        /// <value>
        /// The owner message.
        /// </value>
        public int OwnerMessage { get; set; }

        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        /// <value>
        /// The language.
        /// </value>
        public int Language { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text { get; set; }
    }
}
