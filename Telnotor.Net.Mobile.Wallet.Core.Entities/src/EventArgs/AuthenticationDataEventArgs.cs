/*
 * Carries authentication data as event arguments by deriving from AuthenticationData; it adds no
 * members, and its constructor does nothing beyond the base.
 */
using System;
using Telnotor.Net.Mobile.Wallet.Core.Entities.System;

namespace Telnotor.Net.Mobile.Wallet.Core.Entities.EventArgs
{
    public class AuthenticationDataEventArgs : AuthenticationData
    {
  

        #region Construct

        /// <summary>Builder of the AuthenticationDataEventArgs class.</summary>
        public AuthenticationDataEventArgs()
        {
        }

        #endregion
    }
}
