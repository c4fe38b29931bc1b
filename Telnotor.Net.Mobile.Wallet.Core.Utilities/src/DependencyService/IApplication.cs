using Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators;

namespace Telnotor.Net.Mobile.Wallet.Core.Utilities.DependencyService
{
    /// <summary>
    /// Application service
    /// </summary>
    public interface IApplication
    {
        /// <summary>
        /// Gets the store from intallet application.
        /// </summary>
        TypesStores GetStoreFromIntalletApp();
    }
}
