/*
 * Bundles an AppNotificationException with settings for showing it: a popup flag, an image, a
 * close callback, a button color string and further actions.
 */
using Telnotor.Net.Mobile.Wallet.Core.Entities.System;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Telnotor.Net.Mobile.Wallet.Core.Entities.Exception
{
    public class Log
    {
        public AppNotificationException SystemEvent { get; set; }
        public bool IsPagePopUp { get; set; }
        public ImageSource ImageSourceErrorPage { get; set; }
        public Action ClosePageAction { get; set; }
        public string ButtonColor { get; set; }
        /// <summary>
        /// No constructor sets this list, so it is null until a caller assigns one.
        /// </summary>
        public List<Action> ActionsEvents { get; set; }
    }
}
