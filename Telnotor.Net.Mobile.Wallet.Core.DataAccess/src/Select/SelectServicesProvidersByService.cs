namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Select
{
    /// <summary>
    /// SelectServicesProvidersByService.
    /// </summary>
    internal class SelectServicesProvidersByService
    {
        /// <summary>
        /// Gets or sets the identifier services provider.
        /// </summary>
        /// <value>
        /// The identifier services provider.
        /// </value>
        public int ServicesProviderId { get; set; }
        /// <summary>
        /// Gets or sets the name of the services provider.
        /// </summary>
        /// <value>
        /// The name of the services provider.
        /// </value>
        public string ServicesProviderName { get; set; }
        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>
        /// The label.
        /// </value>
        public string Label { get; set; }
        /// <summary>
        /// Gets or sets the identifier service.
        /// </summary>
        /// <value>
        /// The identifier service.
        /// </value>
        public int? ServiceId { get; set; }
        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        /// <value>
        /// The icon.
        /// </value>
        public byte[] Icon { get; set; }
    }
}
