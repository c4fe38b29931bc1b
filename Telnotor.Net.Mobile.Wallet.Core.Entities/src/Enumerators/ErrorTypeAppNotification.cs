namespace Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators
{
    /// <summary>
    /// Enum ErrorTypeAppNotification
    /// </summary>
    public enum ErrorTypeAppNotification
    {
        // ReSharper disable once InconsistentNaming
        /// <summary>Notificación de tipo mensaje informativo.</summary>
        MessageInformative = 0,

        // ReSharper disable once InconsistentNaming
        /// <summary>Notificación de tipo excepción.</summary>
        MessageException = 1,

        Advertencia,

        CustomMessage,

        TransactionDenied,

        PopupAlert,

        /// <summary>A field the user must correct: shown as a denied transaction is, in an alert.</summary>
        ErrPersonalized = TransactionDenied,

        /// <summary>A refusal of the web service: shown as a custom message is, on the error page.</summary>
        ErrOperationWs = CustomMessage,

        /// <summary>A failed answer of the web service: shown as a custom message is, on the error page.</summary>
        Exception = CustomMessage
    }
}
