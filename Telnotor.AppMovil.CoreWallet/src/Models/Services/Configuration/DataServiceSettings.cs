/*
 * Pairs an IDataServices object, such as a SyncInformation, with a ConfigurationParameters object
 * in one holder.
 */
namespace Telnotor.AppMovil.CoreWallet.Models.Services.Configuration
{
    public class DataServiceSettings
    {
        public IDataServices DataServices { get; set; }
        public ConfigurationParameters ConfigurationParameters { get; set; }

    }
}
