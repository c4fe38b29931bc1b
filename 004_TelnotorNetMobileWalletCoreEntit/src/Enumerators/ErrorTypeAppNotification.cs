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

        ErrPersonalized,

        ErrOperationWs,

        Exception
    }
}
