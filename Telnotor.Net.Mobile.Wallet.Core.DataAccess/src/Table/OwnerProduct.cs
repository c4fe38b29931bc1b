using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// OwnerProduct.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("OwnersProducts")]
    public class OwnerProduct: Table
    {
        /// <summary>
        /// Gets or sets the owner.
        /// </summary>
        /// <value>
        /// The owner.
        /// </value>
        public int Owner { get; set; }

        /// <summary>
        /// Gets or sets the product.
        /// </summary>
        /// <value>
        /// The product.
        /// </value>
        public int Product { get; set; }

        /// <summary>
        /// Gets or sets the iin.
        /// </summary>
        /// <value>
        /// The iin.
        /// </value>
        public int IIN { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        /// <value>
        /// The order.
        /// </value>
        public int Order { get; set; }

        /// <summary>
        /// Gets or sets the owner label.
        /// </summary>
        /// <value>
        /// The owner label.
        /// </value>
        public int? OwnerLabel { get; set; }

        /// <summary>
        /// Gets or sets the owner icon.
        /// </summary>
        /// <value>
        /// The owner icon.
        /// </value>
        public int? OwnerIcon { get; set; }

        /// <summary>
        /// Gets or sets the owner view.
        /// </summary>
        /// <value>
        /// The owner view.
        /// </value>
        public int? OwnerView { get; set; }

        /// <summary>
        /// Gets or sets the owner section.
        /// </summary>
        /// <value>
        /// The owner section.
        /// </value>
        public int? OwnerSection { get; set; }
    }
}
