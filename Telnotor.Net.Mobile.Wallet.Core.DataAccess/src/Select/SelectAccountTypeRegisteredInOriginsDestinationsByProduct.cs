namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Select
{
    /// <summary>
    /// SelectAccountTypeRegisteredInOriginsDestinationsByProduct.
    /// </summary>
    internal class SelectAccountTypeRegisteredInOriginsDestinationsByProduct
    {
        /// <summary>
        /// Gets or sets the account type identifier.
        /// </summary>
        /// <value>
        /// The account type identifier.
        /// </value>
        public int AccountTypeId { get; set; }
        /// <summary>
        /// Gets or sets the name of the account type.
        /// </summary>
        /// <value>
        /// The name of the account type.
        /// </value>
        public string AccountTypeName { get; set; }
        /// <summary>
        /// Gets or sets the owner product owner account type origin identifier.
        /// </summary>
        /// <value>
        /// The owner product owner account type origin identifier.
        /// </value>
        public int OwnerProductOwnerAccountTypeOriginId { get; set; }
        /// <summary>
        /// Gets or sets the account product identifier.
        /// </summary>
        /// <value>
        /// The account product identifier.
        /// </value>
        public int ProductAccountId { get; set; }
        /// <summary>
        /// Gets or sets the label of the account type.
        /// </summary>
        /// <value>
        /// The label of the account type.
        /// </value>
        public string AccountTypeLabel { get; set; }
        /// <summary>
        /// Gets or sets the icon of the account type.
        /// </summary>
        /// <value>
        /// The icon of the account type.
        /// </value>
        public byte[] AccountTypeIcon { get; set; }
    }
}
