/*
 * Creates a new EventLog on each call. Only AppCenter is mapped, and any other value, such as
 * (TypeEventLog)0, throws NotImplementedException.
 */
using System;

namespace Telnotor.Net.Mobile.Wallet.Core.Utilities.Diagnostics
{
    public class EventLogManager
    {
        public static EventLog GetContext(TypeEventLog typeEventLog)
        {
            switch (typeEventLog)
            {
                case TypeEventLog.AppCenter: return new AppCenterDiagnostics();
                default:
                    throw new NotImplementedException();
            }
        }
        public enum TypeEventLog
        {
            AppCenter = 1
        }
    }
}
