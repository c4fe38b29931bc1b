using System.Threading.Tasks;
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;

namespace Telnotor.Net.Mobile.Wallet.Core.Utilities.DependencyService
{

    /// <summary>
    /// Xamarin essentials helpers
    /// </summary>
    public interface IServiceXamarinEssentials
    {
        /// <summary>
        /// Gets the network access.
        /// </summary>
        NetworkAccess GetNetworkAccess();

        /// <summary>
        /// Gets the acces network state.
        /// </summary>
        Task<bool> GetAccesNetworkState();

        /// <summary>
        /// Shows the settings ui.
        /// </summary>
        void ShowSettingsUI();

        /// <summary>
        /// Set a value with a key in the device memory
        /// </summary>
        void PreferencesSet<TValue>(string key, TValue value);

        /// <summary>
        /// Gets a value from the local storage.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="valueDefault">The value default.</param>
        TValueDefault PreferencesGet<TValueDefault>(string key, TValueDefault valueDefault);

        /// <summary>
        /// Requests the permision.
        /// </summary>
        /// <typeparam name="TPermission">The type of the permission.</typeparam>
        Task<bool> RequestPermision<TPermission>()
            where TPermission : BasePermission, new();
     
    }
}
