using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// OwnerMessage.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("OwnersMessages")]
    public class OwnerMessage: Table
    {        
        /// <summary>
        /// Gets or sets the owner.
        /// </summary>
        /// <value>
        /// The owner.
        /// </value>
        public int Owner { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        public int Message { get; set; }

        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets the severity.
        /// </summary>
        /// <value>
        /// The severity.
        /// </value>
        public int Severity { get; set; }

        /// <summary>
        /// Gets or sets the component.
        /// </summary>
        /// <value>
        /// The component.
        /// </value>
        public int Component { get; set; }

        /// <summary>
        /// Gets or sets the channel.
        /// </summary>
        /// <value>
        /// The channel.
        /// </value>
        public int Channel { get; set; }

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
        /// Gets or sets the require visibility label.
        /// </summary>
        /// <value>
        /// The require visibility label.
        /// </value>
        public bool? LabelVisible { get; set; }

        /// <summary>
        /// Gets or sets the require visibility icon.
        /// </summary>
        /// <value>
        /// The require visibility icon.
        /// </value>
        public bool? IconVisible { get; set; }
    }
}
