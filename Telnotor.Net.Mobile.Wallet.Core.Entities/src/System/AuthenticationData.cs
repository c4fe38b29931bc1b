/*
 * Carries login and identity data as EventArgs, so it can be passed to event handlers.
 */
using System;

namespace Telnotor.Net.Mobile.Wallet.Core.Entities.System
{
    /// <summary>
    /// global:: is needed because, inside this namespace, the name System resolves to the enclosing
    /// Entities.System namespace.
    /// </summary>
    public class AuthenticationData : global::System.EventArgs
    {
        public DocumentType DocumentType { get; set; }
        public string DocumentNumber { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
