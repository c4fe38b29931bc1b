namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Select
{
    /// <summary>
    /// SelectUrlsByView.
    /// </summary>
    internal class SelectUrlsByView
    {
        /// <summary>
        /// Gets or sets the identifier URL.
        /// </summary>
        /// <value>
        /// The identifier URL.
        /// </value>
        public int UrlId { get; set; }
        /// <summary>
        /// Gets or sets the name of the URL.
        /// </summary>
        /// <value>
        /// The name of the URL.
        /// </value>
        public string UrlName { get; set; }
        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>
        /// The URL.
        /// </value>
        public string Url { get; set; }
    }
}
