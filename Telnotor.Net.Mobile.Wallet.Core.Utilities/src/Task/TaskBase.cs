/*
 * Holds one essentials service that the task helpers use for preferences, network state and
 * settings. It defaults to a new ServiceXamarinEssentials and, as a public field, can be replaced.
 */
using Telnotor.Net.Mobile.Wallet.Core.Utilities.DependencyService;
using Telnotor.Net.Mobile.Wallet.Core.Utilities.Services;

namespace Telnotor.Net.Mobile.Wallet.Core.Utilities.Task
{
    public static class TaskBase
    {
        public static IServiceXamarinEssentials ServiceXamarinEssentials = ServiceXamarinEssentials ?? new ServiceXamarinEssentials();
    }
}
