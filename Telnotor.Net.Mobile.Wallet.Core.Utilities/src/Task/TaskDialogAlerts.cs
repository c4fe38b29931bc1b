/*
 * Shows Acr.UserDialogs alerts and confirmations through a settable UserDialogs instance. Each
 * call passes the token of the shared CancellationTokenSource, which TaskAppSessionManager
 * replaces and clears, so open dialogs close when that token cancels.
 */
using Acr.UserDialogs;
using System.Threading;
using System.Threading.Tasks;

namespace Telnotor.Net.Mobile.Wallet.Core.Utilities.Task
{
    public static class TaskDialogAlerts
    {
        /// <summary>
        /// This is null while no session is running. Dialogs then get no token and are not
        /// cancelled by the session.
        /// </summary>
        public static CancellationTokenSource CancellationTokenSource;
        public static IUserDialogs UserDialogs { get; set; }
        public static async System.Threading.Tasks.Task AlertSimple(string title, string message, string titleOk)
        {
            try
            {
                var alertConfig = new AlertConfig()
                {
                    Title = title,
                    Message = message,
                    OkText = titleOk
                };

                // Any exception, including cancellation or an unset UserDialogs, is swallowed, so
                // the caller only sees the alert finish.
                await UserDialogs.AlertAsync(alertConfig, CancellationTokenSource?.Token);
            }
            catch { return; }
        }

        public static async Task<bool> AlertConfirm(string title, string message, string buttonConfirmText, string buttonCancelText)
        {
            try
            {
                var alertConfig = new ConfirmConfig()
                {
                    Title = title,
                    Message = message,
                    CancelText = buttonCancelText,
                    OkText = buttonConfirmText
                };

                // A cancelled or failing dialog returns false, the same as pressing cancel.
                return await UserDialogs.ConfirmAsync(alertConfig, CancellationTokenSource?.Token);
            }
            catch { return false; }
        }
    }
}
