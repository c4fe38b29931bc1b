/*
 * Builds the list of transfer options for the transfers home section from control properties
 * stored in the local SQLite database. The constructor runs LoadViewControls synchronously. That
 * method looks up a wallet id by the TrasnferHomeSection control name, reads that owner's control
 * properties, maps them to TransferOption items, normalizes each image source through
 * BaseViewModel.SetImageType and numbers the items from 1. On failure it closes the loading popup
 * and shows a toast, and it also traces the error unless the message contains the no-records text.
 */
namespace BilleteraMovil.ViewModels._2_HomeNavigation
{
    #region "Using NameSpace"

    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using BilleteraMovil.Enumerators;
    using BilleteraMovil.Models.BindingObject;
    using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
    using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
    using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
    using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
    using Telnotor.Net.Mobile.Wallet.Core.Utilities.Task;
    using Xamarin.Forms;

    #endregion

    public class VMPageMainTransfers : NotifyChangeInProperty
    {
        #region Atributos privados

        private ObservableCollection<TransferOption> _listTransferOptions;

        #endregion

        #region Atributos publicos

        /// <summary>
        /// Replacing the collection raises PropertyChanged so bindings pick up the new instance;
        /// items added afterwards rely on the collection's own change events.
        /// </summary>
        public ObservableCollection<TransferOption> ListTransferOptions
        {
            get { return _listTransferOptions; }

            set
            {
                _listTransferOptions = value;
                OnPropertyChanged(nameof(ListTransferOptions));
            }
        }

        #endregion

        #region Constructor

        public VMPageMainTransfers()
        {
            LoadViewControls();
        }

        #endregion

        #region Metodos Privados

        /// <summary>
        /// brief: Carga los controles de la vista
        /// </summary>
        private void LoadViewControls()
        {
            try
            {
                // An empty collection is assigned first, so if the lookup finds nothing or throws,
                // the view still binds to an empty list rather than null.
                ListTransferOptions = new ObservableCollection<TransferOption>();

                var walletId = App.BDSQLite.SelectWalletIdByControlNameProperty(NameObjectInBD.TrasnferHomeSection.ToString());

                var response = App.BDSQLite.SelectOwnersObjectsControlsProperties(walletId);

                // No rows means nothing to show: returning here leaves the list empty and shows no
                // toast, unlike an exception carrying the no-records message.
                if (response == null || !response.Any()) return;

                var transferOptions = TaskGeneralData.CreateModelWithObjectsControlsProperties<TransferOption>(response).ToList();

                int countElements = 0;
                foreach (var item in transferOptions)
                {
                    try
                    {
                        // The counter increments before any step that can fail, so ids follow
                        // position in transferOptions; if the second item throws, the third still
                        // gets IdElement 3.
                        countElements = countElements + 1;

                        string imageSource = item.ImageSource;

                        // SetImageType takes the source by ref and may rewrite it according to
                        // TypeImageSource; a local is needed because a property cannot be passed
                        // by ref, and the result is copied back.
                        BaseViewModel.SetImageType(ref imageSource, item.TypeImageSource);

                        item.ImageSource = imageSource;

                        item.IdElement = countElements;

                        // An item is added only after its image and id are set; a failure on one
                        // item skips just that item and the loop continues.
                        ListTransferOptions.Add(item);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                _ = AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                // The message text decides the path: a no-records message counts as missing
                // configuration and only shows a toast, while any other error is also traced.
                if (!ex.Message.Contains("No se encontraron registros"))
                {
                    AppNotificationException AppException = new AppNotificationException(ex.Message, ex)
                    {
                        Source = $"VMPageMainTransfers() => LoadViewControls();",
                        DatabaseMessage = $"¡Error! Han surgido fallas al intentar consultar los controles",
                        Observations = $"Han surgido fallas al intentar consultar los controles"
                    };

                    // Tracing is posted to the main thread and not awaited, so the toast below is
                    // requested without waiting for it.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await BaseViewModel.TraceException(AppException);
                    });

                    _ = AdministratorPopUpNavegation.Instance
                        .CallControlToastMessagePopUp("Error", "Han surgido fallas al intentar consultar las opciones, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.", TypesMessage.Error);
                }
                else
                {
                    _ = AdministratorPopUpNavegation.Instance
                        .CallControlToastMessagePopUp("Error", "No existen opciones configuradas, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.", TypesMessage.Error);
                }
            }
        }

        #endregion
    }
}
