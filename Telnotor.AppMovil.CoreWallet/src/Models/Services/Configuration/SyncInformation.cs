/*
 * Carries a device id, a full-synchronization flag and an optional last update time. It implements
 * IDataServices.
 */
using System;

namespace Telnotor.AppMovil.CoreWallet.Models.Services.Configuration
{
    public sealed class SyncInformation : IDataServices
    {
        public bool FullSynchronizationData { get; set; }
        public string DeviceId { get; set; }
        public DateTime? LastDateUpdated { get; set; }
    }
}
