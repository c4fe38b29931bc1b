using System;
using System.Collections.Generic;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;

namespace BilleteraMovil.Models.Core
{
    /// <summary>
    /// Datos para registrar un error de la aplicación y mostrarlo.
    /// </summary>
    public class ParamsTraceErrorApp
    {
        public AppNotificationException AppNotificationException { get; set; }
        public Action ClosePageAction { get; set; }
        public bool IsPagePopUp { get; set; }
        public List<Action> ActionsEvents { get; set; }
    }
}
