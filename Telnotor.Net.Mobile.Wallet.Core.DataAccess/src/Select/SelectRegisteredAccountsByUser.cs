using Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Select
{
    /// <summary>
    /// SelectRegisteredAccountsByUser.
    /// </summary>
    internal class SelectRegisteredAccountsByUser
    {
        /// <summary>
        /// Gets or sets the account associate destination identifier.
        /// </summary>
        /// <value>
        /// The account associate destination identifier.
        /// </value>
        public string RegisteredAccountId { get; set; }
        /// <summary>
        /// Gets or sets the account associate destination nickname.
        /// </summary>
        /// <value>
        /// The account associate destination nickname.
        /// </value>
        public string RegisteredAccountNickname { get; set; }
        /// <summary>
        /// Gets or sets the number account associate destination.
        /// </summary>
        /// <value>
        /// The number account associate destination.
        /// </value>
        public string RegisteredAccountInternalAccountIdentification { get; set; }
        /// <summary>
        /// Gets or sets the owner product owner account type destination identifier.
        /// </summary>
        /// <value>
        /// The owner product owner account type destination identifier.
        /// </value>
        public int OwnerProductOwnerAccountTypeDestinationId { get; set; }
        /// <summary>
        /// Gets or sets the account product identifier.
        /// </summary>
        /// <value>
        /// The account product identifier.
        /// </value>
        public int ProductAccountId { get; set; }

        /// <summary>
        /// Gets or sets the account label.
        /// </summary>
        /// <value>
        /// The account label.
        /// </value>
        public string RegisteredAccountLabel { get; set; }
        /// <summary>
        /// Gets or sets the account icon.
        /// </summary>
        /// <value>
        /// The account icon.
        /// </value>
        public byte[] RegisteredAccountIcon { get; set; }

    }
}
