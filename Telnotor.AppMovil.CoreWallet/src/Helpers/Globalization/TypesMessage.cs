namespace Telnotor.AppMovil.CoreWallet.Helpers.Globalization
{
    /// <summary>
    /// Kind of message shown to the user (icon and layout of toasts, popups and error pages).
    /// </summary>
    public enum TypesMessage
    {
        Error,
        Warning,
        Wifi_off,
        Sync_Problem,
        Confirmconfirmation,
        Info,
        Alert,
        Success,
        Failed,
        Toast,
        Popup,
        System,
        error,
        warning,
        Advertencia,
        Confirmation,
        TYPE_ERROR,
        TYPE_WARNING,
        TYPE_CONNECT_ERROR,
        TYPE_SERVER_ERROR,
        Type_update
    }
}
