/*
 * Event arguments for synchronization: whether it finished, whether it was a full synchronization,
 * and a progress value.
 */
using System;

namespace Telnotor.Net.Mobile.Wallet.Core.Entities.EventArgs
{
    public class SyncProgressEventArgs : global::System.EventArgs
    {
        #region Properties
        public bool SynchronizationCompleted { get; set; }

        public bool FullSynchronization { get; set; }

        public double Progress { get; set; }
        #endregion
    }
}
