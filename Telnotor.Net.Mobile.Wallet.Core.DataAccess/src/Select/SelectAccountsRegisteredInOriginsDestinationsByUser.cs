using Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Select
{
    /// <summary>
    /// SelectAccountsRegisteredInOriginsDestinationsByUser.
    /// </summary>
    internal class SelectAccountsRegisteredInOriginsDestinationsByUser
    {
        /// <summary>
        /// Gets or sets the registered account identifier.
        /// </summary>
        /// <value>
        /// The registered account identifier.
        /// </value>
        public string RegisteredAccountId { get; set; }
        /// <summary>
        /// Gets or sets the registered account nickname.
        /// </summary>
        /// <value>
        /// The registered account nickname.
        /// </value>
        public string RegisteredAccountNickname { get; set; }
        /// <summary>
        /// Gets or sets the registered account internal account identification.
        /// </summary>
        /// <value>
        /// The registered account internal account identification.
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
        /// Gets or sets the registered account label.
        /// </summary>
        /// <value>
        /// The registered account label.
        /// </value>
        public string RegisteredAccountLabel { get; set; }
        /// <summary>
        /// Gets or sets the registered account icon.
        /// </summary>
        /// <value>
        /// The registered account icon.
        /// </value>
        public byte[] RegisteredAccountIcon { get; set; }
    }
}
