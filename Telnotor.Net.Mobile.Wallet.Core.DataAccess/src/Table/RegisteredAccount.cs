using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// RegisteredAccounts.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("RegisteredsAccounts")]
    public class RegisteredAccount: Table
    {
        /// <summary>
        /// Gets or sets the owner product owner account type destination.
        /// </summary>
        /// <value>
        /// The owner product owner account type destination.
        /// </value>
        public int OwnerProductOwnerAccountTypeDestination { get; set; }

        /// <summary>
        /// Gets or sets the internal account identification.
        /// </summary>
        /// <value>
        /// The internal account identification.
        /// </value>
        public string InternalAccountIdentification { get; set; }
        /// <summary>
        /// Gets or sets the owner user.
        /// </summary>
        /// <value>
        /// The owner user.
        /// </value>
        public int OwnerUser { get; set; }
        /// <summary>
        /// Gets or sets the nickname.
        /// </summary>
        /// <value>
        /// The nickname.
        /// </value>
        public string Nickname { get; set; }
    }
}
