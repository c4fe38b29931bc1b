/*
 * Builds the list of options shown on the recharge page from the child services of whichever
 * service the main menu left selected in the cached data. The constructor runs the load right
 * away, so that selection must already be cached when the view model is created. Each child
 * service read from the local SQLite store becomes one item with a 1-based id, its label and a
 * shared icon. On failure the loading popup is closed. A "no records" message gets a plain toast,
 * and any other error is traced and then reported.
 */
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Models.PopUp;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
using Telnotor.Net.Mobile.Wallet.Core.Entities.System;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using Xamarin.Forms;

namespace BilleteraMovil.ViewModels._2_HomeNavigation
{
    public class VMPageMainRecharge : NotifyChangeInProperty
    {
        #region *** Variables ***

        /// <summary>
        /// Backing field that each load replaces with a new collection instead of clearing the old
        /// one.
        /// </summary>
        private ObservableCollection<ItemIconDescription> _listTransferOptions;

        #endregion

        #region *** Propiedades ***

        public ObservableCollection<ItemIconDescription> ListTransferOptions
        {
            get => _listTransferOptions;
            set
            {
                _listTransferOptions = value;
                OnPropertyChanged("ListTransferOptions");
            }
        }

        #endregion

        #region *** Constructores ***

        public VMPageMainRecharge()
        {
            // The load runs synchronously inside the constructor, so the list is filled before any
            // binding reads it.
            LoadViewControl();
        }

        #endregion

        #region *** Eventos y Métodos ***

        public void LoadViewControl()
        {
            try
            {
                //Se obtiene desde el servicio inicial la opción qque selecciono de la pag del menú principal\
                int intService = Helpers.Utilities.Cache.CachedData.OptionSelected;
                // Any exception here, including the "no records" case, skips the rest of the load,
                // so the property keeps its previous value (null on the first load).
                List<Service> listChildren = App.BDSQLite.SelectServicesChildsByService(intService);

                // The empty collection is assigned before the loop, so the setter notifies once
                // and each later Add is reported through the collection's own change events.
                ListTransferOptions = new ObservableCollection<ItemIconDescription>();
                int itemOptions = 0;

                foreach (Service service in listChildren)
                {
                    // The counter is incremented before it is used, so three services get ids 1, 2
                    // and 3.
                    itemOptions++;
                    ItemIconDescription objGlobal = new ItemIconDescription
                    {
                        IdElement = itemOptions,
                        DescriptionElement = service.Label,
                        ImgElement = ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_action_enroll_accounts.png", typeof(Resources.Img.ImageResources).GetTypeInfo().Assembly)
                    };

                    ListTransferOptions.Add(objGlobal);
                }
            }
            catch (System.Exception ex)
            {
                AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();

                // The empty case is detected only by this text in the message, so only a message
                // that contains it is treated as missing configuration and not as a fault.
                if (!ex.Message.Contains("No se encontraron registros"))
                {
                    AppNotificationException AppException = new AppNotificationException(ex.Message, ex)
                    {
                        Source = "VMPageMainRecharge() => LoadViewControls();",
                        DatabaseMessage = "¡Error! Han surgido fallas al intentar consultar los controles",
                        Observations = "Han surgido fallas al intentar consultar los controles",
                    };

                    // The trace is queued on the main thread and not awaited, so the toast below
                    // is requested before the trace finishes.
                    Device.BeginInvokeOnMainThread(async () => await BaseViewModel.TraceException(AppException, showAlertException: true));

                    AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Error", "Han surgido fallas al intentar consultar las opciones, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.", TypesMessage.Alert);
                }
                else 
                {
                    // An empty configuration is only shown to the user and is not traced.
                    AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Error", "No existen opciones configuradas, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.", TypesMessage.Alert);
                }
            }
        }

        #endregion
    }
}
