/*
 * Drives the public-service payment screen. It fills an Invoice from the provider chosen earlier
 * in App.SelectedProvider, lets the user change service and provider through list popups, and
 * checks the invoice before moving on. The constructor must create _invoiceInformation before
 * LoadSelectedData writes to it. Each selection handler writes both the bound display property and
 * the matching Invoice field, so the screen text and the request stay in step. Checking an invoice
 * validates the fields, calls ConsultInvoice, stores the returned amount, serialises the invoice
 * into CachedData.InvoiceInformation and navigates to the consulted-invoice page.
 */
using BilleteraMovil.Helpers.Utilities.Cache;
using BilleteraMovil.Models.Core;
using BilleteraMovil.Resources.Img;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Models.DataServices;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
using Telnotor.Net.Mobile.Wallet.Core.Entities.System;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using static BilleteraMovil.Helpers.AppNavigationPage;
using static BilleteraMovil.Helpers.Extension.AppNotificationExceptionExtension;
using static BilleteraMovil.Helpers.Extension.TaskErrorResponse;
using static BilleteraMovil.Helpers.Extension.UtilitiesCoreWalletExtension;
using static BilleteraMovil.Helpers.Utilities.CoreWallet.UtilitiesCoreWallet;

namespace BilleteraMovil.ViewModels._2_HomeNavigation.PublicServices
{
    public class VMPagePayServices : NotifyChangeInProperty
    {
        #region Attributes

        /// <summary>
        /// Backing field for ReferenceNumber, the text the user types; it is copied into the
        /// Invoice only when the invoice is checked.
        /// </summary>
        private string referenceNumber { get; set; }

        private string _selectedService;

        private string _selectedProvider;

        /// <summary>
        /// Request built up across the screen: readonly and created once in the constructor, then
        /// changed by LoadSelectedData, the selection handlers and ActionEvent_CheckInvoice.
        /// </summary>
        private readonly Invoice _invoiceInformation;

        #endregion

        #region Properties

        public string SelectedService
        {
            get => _selectedService;

            set
            {
                _selectedService = value;
                OnPropertyChanged("SelectedService");
            }
        }

        public string SelectedProvider
        {
            get => _selectedProvider;

            set
            {
                _selectedProvider = value;
                OnPropertyChanged("SelectedProvider");
            }
        }

        public string ReferenceNumber
        {
            get => referenceNumber;

            set
            {
                referenceNumber = value;
                OnPropertyChanged("ReferenceNumber");
            }
        }

        #endregion

        #region Commands declarations

        public ICommand TapGestureRecognizer_SelectedService { get; set; }

        public ICommand TapGestureRecognizer_SelectedProvider { get; set; }

        public Command Button_CheckInvoice { get; set; }

        #endregion

        public VMPagePayServices()
        {
            // Placeholder texts, replaced right away by LoadSelectedData at the end of the
            // constructor.
            SelectedService = "Indica el servicio a pagar";
            SelectedProvider = "Indica la empresa";

            //Command Tap Gesture Service
            TapGestureRecognizer_SelectedService = new Command(async () => await ActionEvent_SelectedService());

            //Command Tap Gesture Provider
            TapGestureRecognizer_SelectedProvider = new Command(async () => await ActionEvent_SelectedProvider());

            //Command Tap Button check invoice
            Button_CheckInvoice = new Command(async () => await ActionEvent_CheckInvoice());

            _invoiceInformation = new Invoice();

            //General
            LoadSelectedData();
        }

        #region Functions, Task, Methods

        /// <summary>
        /// Copies the provider chosen before this screen opened. Its Label becomes the service
        /// text, its Name the provider text, and its Id is kept as a string so CheckMandatoryField
        /// can test it for emptiness.
        /// </summary>
        private void LoadSelectedData()
        {
            SelectedService = App.SelectedProvider.Label;
            _invoiceInformation.NameSelectedServices = App.SelectedProvider.Label;
            SelectedProvider = App.SelectedProvider.Name;
            _invoiceInformation.IdSelectedServiceProvider = App.SelectedProvider.Id.ToString();
            _invoiceInformation.NameSelectedServiceProvider = SelectedProvider;
        }

        /// <summary>
        /// Selección del tipo de servicio
        /// </summary>
        private async Task ActionEvent_SelectedService()
        {
            try
            {
                List<Telnotor.AppMovil.CoreWallet.Models.PopUp.ItemIconDescription> itemIconDescriptions = new List<Telnotor.AppMovil.CoreWallet.Models.PopUp.ItemIconDescription>();

                // Lists only providers whose Id equals the selected one, offering each one's
                // ServiceId and Label as a service option; if App.Providers has none, the list
                // passed to the popup is empty.
                foreach (Provider s in App.Providers.Where(s => s.Id == App.SelectedProvider.Id))
                {
                    var item = new Telnotor.AppMovil.CoreWallet.Models.PopUp.ItemIconDescription
                    {
                        ImgElement = ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_action_pay_services.png", typeof(ImageResources).GetTypeInfo().Assembly),
                        IdElement = Convert.ToInt32(s.ServiceId),
                        DescriptionElement = s.Label
                    };
                    itemIconDescriptions.Add(item);
                }

                await InvokePopUpListElements(itemIconDescriptions, PopUpDropList_EventHandlerSelectedService, "Servicio público");
            }
            catch (AppNotificationException AppException)
            {
                // Exceptions that already carry user-facing text are traced as they are, while
                // other exceptions are wrapped below with this method's context; tracing is posted
                // so it runs on the UI thread.
                Device.BeginInvokeOnMainThread(async () => await BaseViewModel.TraceException(AppException));
            }
            catch (Exception AppException)
            {
                AppNotificationException appException = new AppNotificationException
                    (
                        AppException.Message,
                        AppException,
                        $"VMPagePayServices() => ActionEvent_SelectedService();",
                        $"Han surgido fallas al intentar consultar los servicios, por favor intenta nuevamente.",
                        $"Han surgido fallas al intentar consultar el servicio"
                    );
                Device.BeginInvokeOnMainThread(async () => await BaseViewModel.TraceException(appException));
            }
        }

        /// <summary>
        /// Evento cuando se pasa seleccionar un servicio
        /// </summary>
        private void PopUpDropList_EventHandlerSelectedService(object sender, EventArgs e)
        {
            try
            {
                // sender is cast to the PopUpDropList this handler was attached to in
                // InvokePopUpListElements; the chosen item's IdElement was built from a provider's
                // ServiceId.
                Telnotor.AppMovil.CoreWallet.Models.PopUp.ItemIconDescription itemIconDescription = ((PopUpDropList)sender).ElementoSeleccionado;

                SelectedService = itemIconDescription.DescriptionElement;
                // A non-zero IdService makes ActionEvent_SelectedProvider query providers for this
                // service instead of the initial ServiceId.
                _invoiceInformation.IdService = Convert.ToInt32(itemIconDescription.IdElement);
                _invoiceInformation.NameSelectedServices = SelectedService;
            }
            catch (Exception AppException)
            {
                AppNotificationException appException = new AppNotificationException
                    (
                        AppException.Message,
                        AppException,
                        $"VMPagePayServices() => PopUpDropList_EventHandlerSelectedService();",
                        $"Han surgido fallas al intentar seleccionar el servicio, por favor intenta nuevamente.",
                        $"Han surgido fallas al intentar seleccionar el servicio"
                    );
                Device.BeginInvokeOnMainThread(async () => await BaseViewModel.TraceException(appException));
            }
        }

        /// <summary>
        /// Proveedor del servicio a pagar
        /// </summary>
        private async Task ActionEvent_SelectedProvider()
        {
            try
            {
                // An Id of 0 means no service has been chosen yet, so the lookup is skipped and a
                // toast is shown instead.
                if (App.SelectedProvider.Id == 0)
                {
                    Device.BeginInvokeOnMainThread(() => AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Error", "Es necesario seleccionar el servicio a pagar", TypesMessage.Error));
                    return;
                }
                //Consulta los datos para la respectiva categoria
                var providers = App.BDSQLite.SelectAllServicesProvidersByService(_invoiceInformation.IdService != 0 ? _invoiceInformation.IdService : App.SelectedProvider.ServiceId.GetValueOrDefault());
                List<Telnotor.AppMovil.CoreWallet.Models.PopUp.ItemIconDescription> itemIconDescriptions = new List<Telnotor.AppMovil.CoreWallet.Models.PopUp.ItemIconDescription>();

                foreach (Provider provider in providers)
                {
                    // Each provider's Id is offered as the element id, so the selection handler
                    // can store it as IdSelectedServiceProvider.
                    var item = new Telnotor.AppMovil.CoreWallet.Models.PopUp.ItemIconDescription
                    {
                        ImgElement = ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_action_enroll_accounts.png", typeof(ImageResources).GetTypeInfo().Assembly),
                        IdElement = Convert.ToInt32(provider.Id),
                        DescriptionElement = provider.Name
                    };
                    itemIconDescriptions.Add(item);
                }

                await InvokePopUpListElements(itemIconDescriptions, PopUpDropList_EventHandlerSelectedProvider, "Proveedor servicio público");
            }
            catch (Exception AppException)
            {
                AppNotificationException appException = new AppNotificationException
                    (
                        AppException.Message,
                        AppException,
                        $"VMPagePayServices() => ActionEvent_SelectedProvider();",
                        $"Han surgido fallas al intentar seleccionar el proveedor, por favor intenta nuevamente.",
                        $"Han surgido fallas al intentar seleccionar el proveedor"
                    );
                Device.BeginInvokeOnMainThread(async () => await BaseViewModel.TraceException(appException));
            }
        }

        /// <summary>
        /// Evento cuando se pasa seleccionar un proveedor
        /// </summary>
        private void PopUpDropList_EventHandlerSelectedProvider(object sender, EventArgs e)
        {
            // Stores the tapped provider's Id as text, the form that CheckMandatoryField and
            // ActionEvent_CheckInvoice read.
            Telnotor.AppMovil.CoreWallet.Models.PopUp.ItemIconDescription itemIconDescription = ((PopUpDropList)sender).ElementoSeleccionado;

            SelectedProvider = itemIconDescription.DescriptionElement;
            _invoiceInformation.IdSelectedServiceProvider = itemIconDescription.IdElement.ToString();
            _invoiceInformation.NameSelectedServiceProvider = SelectedProvider;
        }

        /// <summary>
        /// Inicializar popup generico con los elementos
        /// </summary>
        /// <param name="listElementPopUp"></param>
        /// <param name="EventHandlerSelectedElement"></param>
        protected async Task InvokePopUpListElements(List<Telnotor.AppMovil.CoreWallet.Models.PopUp.ItemIconDescription> listElementPopUp, EventHandler EventHandlerSelectedElement, string title)
        {
            // interaccion
            PopUpDropList popup = new PopUpDropList(listElementPopUp, title)
            {
                //Configurar la animacion de apertura
                Animation = new ScaleAnimation
                {
                    PositionIn = MoveAnimationOptions.Bottom,
                    PositionOut = MoveAnimationOptions.Center,
                    EasingIn = Easing.BounceIn,
                    EasingOut = Easing.CubicOut
                },
                //Configurar el cerrar el popup si se le da clock a sobre el fondo
                CloseWhenBackgroundIsClicked = true
            };
            // A new popup is built on every call, so handlers never build up on one instance
            // across calls.
            popup.EventHandlerElementoSeleccionado += EventHandlerSelectedElement; //Evento cuando se selecciona un item del contenido del popup
            await PopupNavigation.Instance.PushAsync(popup);
        }

        /// <summary>
        /// Consulta la factura a pagar
        /// </summary>
        /// <returns></returns>
        private async Task ActionEvent_CheckInvoice()
        {
            try
            {
                // Stops with a toast when the provider or the reference is missing; returning here
                // comes before the loading popup opens, so nothing has to be closed.
                if (!CheckMandatoryField()) { return; }

                await CallControlLoadingPopUp("Cargando...");

                // CheckMandatoryField has already rejected a null or empty ReferenceNumber, so
                // ToString cannot hit null here.
                _invoiceInformation.ReferenceNumber = ReferenceNumber.ToString();
                _invoiceInformation.ServiceProvider = _invoiceInformation.IdSelectedServiceProvider;

                // The task is not awaited here, so the Faulted check below sees only a failure
                // that has already completed. A failure that completes later is rethrown when
                // SuccessConsultInvoice awaits the task, and lands in the catch blocks. A null
                // task closes the loading popup and ends the flow.
                Task<Transaction> responseTaskConsultInvoice = ConsultInvoice(_invoiceInformation);
                if (responseTaskConsultInvoice is null) { await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp(); return; }
                if (responseTaskConsultInvoice.Status == TaskStatus.Faulted && responseTaskConsultInvoice.Exception != null)
                {
                    responseTaskConsultInvoice.ShowErrorTaskResponse();
                    return;
                }

                await SuccessConsultInvoice(responseTaskConsultInvoice);
            }
            catch (AppNotificationException AppException)
            {
                Device.BeginInvokeOnMainThread(async () => await BaseViewModel.TraceException(AppException));
            }
            catch (Exception AppException)
            {
                AppNotificationException appException = new AppNotificationException
                (
                    AppException.Message,
                    AppException,
                    $"VMPagePayServices() => ActionEvent_CheckInvoice();",
                    $"Han surgido fallas al consultar la factura a pagar, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.",
                    $"Han surgido fallas al intentar realizar el pago de factura"
                );
                // The named arguments give the text to look for in the error detail and the
                // message to use in its place; "One or more errors occurred" is the default
                // message of an AggregateException.
                SendExceptionWithConditionalContain
                (
                    appException,
                    errorDetailContains: "One or more errors occurred",
                    errorDetailContainsReplace: $"Nuestro servicio está experimentando un problema en este momento. Estamos trabajando en ello y esperamos restaurar la funcionalidad en breve. Disculpa las molestias.",
                    false
                );
            }
        }

        /// <summary>
        /// Método que se ejecuta si la consulta de factura responde de manera exitosa
        /// </summary>
        /// <param name="responseTaskConsultInvoice"></param>
        private async Task SuccessConsultInvoice(Task<Transaction> responseTaskConsultInvoice)
        {
            // Awaiting rethrows a consultation failure that completed after the Faulted check; a
            // null transaction leads to no further action.
            Transaction transaction = await responseTaskConsultInvoice;
            if (transaction != null)
            {
                // The amount is set before serialising, so the JSON kept in
                // CachedData.InvoiceInformation includes it; the loading popup closes before
                // navigation.
                _invoiceInformation.AmountPayable = transaction.AmountTran;
                CachedData.InvoiceInformation = TaskNewtonsoft.SerializarObjetoAJSON(_invoiceInformation);
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();

                await NavigateOnFlowPublicServices(PageNavigateOnPublicServices.InvoiceConsulted);
            }
        }

        /// <summary>
        /// Chequear si se completaron los campos obligatorios
        /// </summary>
        /// <returns></returns>
        private bool CheckMandatoryField()
        {
            // These warnings use the Alert type, unlike the Error toast in
            // ActionEvent_SelectedProvider.
            if (string.IsNullOrEmpty(_invoiceInformation.IdSelectedServiceProvider))
            {
                Device.BeginInvokeOnMainThread(() => AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertecia", "Es necesario seleccionar el proveedor del servicio a pagar", TypesMessage.Alert));
                return false;
            }

            // A reference of exactly "0" counts as missing, as does null or empty; "00" or " "
            // passes.
            if (ReferenceNumber == "0" || string.IsNullOrEmpty(ReferenceNumber))
            {
                Device.BeginInvokeOnMainThread(() => AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertecia", "Es necesario describir el número de referencia del servicio a pagar", TypesMessage.Alert));
                return false;
            }

            return true;
        }

        #endregion
    }
}
