/*
 * Event arguments carrying a Totp string and its remaining-time progress as a double.
 */
using System;

namespace Telnotor.Net.Mobile.Wallet.Core.Entities.EventArgs
{
    public class TOTPEventArgs : global::System.EventArgs
    {
        #region Properties
        public string Totp { get; set; }
        public double RemainingTimeProgress { get; set; }

        #endregion
    }
}
