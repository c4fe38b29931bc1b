/*
 * Reports AppNotificationException events in three ways. LogTrace sends them to App Center Crashes
 * as handled errors, LogDebug prints a few fields to the console, and LogAction shows them to the
 * user on a PageError and then runs extra callbacks. LogAction builds the page from the event
 * inside a Log and shows it either as a popup or as the new main page. It wires the page's
 * ProcessCompleted event to run the log's close action and, in popup mode, to clear the popup
 * stack. The class has no fields, so each call works only from its argument.
 */
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Telnotor.Net.Mobile.Wallet.Core.Utilities;
using System.Linq;
using System;
using System.Globalization;
using System.Collections.Generic;
using Xamarin.Forms;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;

namespace Telnotor.Net.Mobile.Wallet.Core.Utilities.Diagnostics
{
    public class AppCenterDiagnostics : EventLog
    {
        /// <summary>
        /// Registra eventos criticos y variables de error
        /// </summary>
        public override void LogTrace(AppNotificationException systemEvent)
        {
            // The App Center user id is the document number when one is set and the device id
            // otherwise. An empty DocumentNumber counts as unset, so "" falls back to
            // UserDeviceID.
            AppCenter.SetUserId(string.IsNullOrEmpty(systemEvent.DocumentNumber) ? systemEvent.UserDeviceID : systemEvent.DocumentNumber);
            // RegionInfo.ToString returns the current region's Name, which is set as the country
            // code before the error is tracked. In the property dictionary that follows, DateTime
            // is local time formatted in the current culture.
            AppCenter.SetCountryCode(RegionInfo.CurrentRegion.ToString());
            //https://docs.microsoft.com/es-es/appcenter/sdk/crashes/xamarin
            Microsoft.AppCenter.Crashes.Crashes.TrackError(systemEvent, new Dictionary<string, string>() {
                { "Source", systemEvent.Source },
                { "Exception",systemEvent.Message },
                { "DateTime", System.DateTime.Now.ToString()},
                { "AppVersion", systemEvent.AppVersion },
                { "StatusCode", systemEvent.StatusCode },
                { "TerminalID", systemEvent.TerminalID },
                { "Observations", systemEvent.Observations },
                { "UserDeviceID", systemEvent.UserDeviceID },
                { "DocumentNumber", systemEvent.DocumentNumber },
                { "DatabaseMessage", systemEvent.DatabaseMessage },
                { "AcronymDocumentType", systemEvent.AcronymDocumentType },
                { "IpAddress", systemEvent.IPAddress } });
        }

        /// <summary>
        /// Registra eventos de depuracion
        /// </summary>
        public override void LogDebug(AppNotificationException systemEvent)
        {
            // Debug output goes only to the console. Just Source, Message, Observations and
            // StatusCode are printed, and nothing is sent to App Center.
            System.Console.WriteLine("\nApp Notification: -------------------\n");
            System.Console.WriteLine("\nSource ---\n" + systemEvent.Source);
            System.Console.WriteLine("\nMessage ---\n" + systemEvent.Message);
            System.Console.WriteLine("\nObservations ---\n" + systemEvent.Observations);
            System.Console.WriteLine("\nStatusCode ---\n" + systemEvent.StatusCode);
            System.Console.WriteLine("\nEnd -------------------\n");

        }

        /// <summary>
        /// Registra acciones personalizada del cliente ademas de los eventos por defecto
        /// </summary>
        public override void LogAction(Log log)
        {
            // The error page is shown before the extra actions run. In popup mode the push is
            // started but not awaited, so the actions may run before the popup appears.
            LoadPageError(log);
            RunActions(log.ActionsEvents);
        }

        private void LoadPageError(Log log)
        {
            // All the event's diagnostic fields, including HelpLink, are serialized as indented
            // JSON. The page receives this as hidden text that starts out not visible.
            var hiddenData = JsonConvert.SerializeObject(new
            {
                Source = log.SystemEvent.Source,
                HelpLink = log.SystemEvent.HelpLink,
                Message = log.SystemEvent.Message,
                StatusCode = log.SystemEvent.StatusCode,
                TerminalID = log.SystemEvent.TerminalID,
                AppVersion = log.SystemEvent.AppVersion,
                UserDeviceID = log.SystemEvent.UserDeviceID,
                Observations = log.SystemEvent.Observations,
                DatabaseMessage = log.SystemEvent.DatabaseMessage,
                DocumentNumber = log.SystemEvent.DocumentNumber,
                AcronymDocumentType = log.SystemEvent.AcronymDocumentType,
                IPAddress = log.SystemEvent.IPAddress
            }, Formatting.Indented);

            // ErrorUserDeviceID falls back to the literal label "User Device ID" when the event
            // has no device id. ButtonColor is parsed from the log's hex string, for example
            // "#FF0000".
            PageError pageError = new PageError
            {
                IsVisibleHiddenData = false,
                TextHiddenData = hiddenData,
                ImageSource = log.ImageSourceErrorPage,
                ExceptionTitle = log.SystemEvent.ExceptionTitle,
                ErrorUserDeviceID = string.IsNullOrEmpty(log.SystemEvent.UserDeviceID) ? "User Device ID" : log.SystemEvent.UserDeviceID,
                ButtonColor = Color.FromHex(log.ButtonColor),
                MessageTitle = log.SystemEvent.ErrorCustomMessageTitle,
                MessageText = log.SystemEvent.ErrorCustomMessageText,
            };
            // The handler captures this log, so it uses this call's close action and popup flag.
            // The close action runs before any popups are removed.
            pageError.ProcessCompleted += (obj, eventArgs) =>
            {
                if (log.ClosePageAction != null)
                {
                    log.ClosePageAction();
                }
                if (log.IsPagePopUp)
                {
                    // PopAllAsync removes every popup on the stack, not only this page.
                    PopupNavigation.Instance.PopAllAsync();
                }
            };
            if (log.IsPagePopUp)
            {
                PopupNavigation.Instance.PushAsync(pageError);
            }
            else
            {
                // Assigning MainPage replaces the current page and its navigation. When the page
                // completes, only the close action runs, because IsPagePopUp is false here.
                Xamarin.Forms.Application.Current.MainPage = pageError;
            }
        }
        private static void RunActions(List<System.Action> actionsEvents)
        {
            // A null or empty list is skipped. Otherwise the actions run in list order on the
            // calling thread, and an exception from one stops the rest and propagates to
            // LogAction's caller.
            if (actionsEvents != null && actionsEvents.Any())
            {
                foreach (var action in actionsEvents)
                {
                    action();
                }
            }
        }
    }
}
