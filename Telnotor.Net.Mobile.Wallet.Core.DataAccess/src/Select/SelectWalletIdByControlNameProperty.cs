namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Select
{
    /// <summary>
    /// SelectWalletIdByControlNameProperty.
    /// </summary>
    public class SelectWalletIdByControlNameProperty
    {
        /// <summary>
        /// Gets or sets the wallet identifier.
        /// </summary>
        /// <value>
        /// The wallet identifier.
        /// </value>
        public int WalletId { get; set; }
    }
}
