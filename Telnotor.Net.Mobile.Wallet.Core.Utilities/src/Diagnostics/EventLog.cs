/*
 * Declares the trace, debug and user-facing action operations that a diagnostics back end such as
 * AppCenterDiagnostics implements.
 */
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
namespace Telnotor.Net.Mobile.Wallet.Core.Utilities.Diagnostics
{
    public abstract class EventLog
    {
        public abstract void LogTrace(AppNotificationException systemEvent);
        public abstract void LogDebug(AppNotificationException systemEvent);
        public abstract void LogAction(Log log);
    }
}
