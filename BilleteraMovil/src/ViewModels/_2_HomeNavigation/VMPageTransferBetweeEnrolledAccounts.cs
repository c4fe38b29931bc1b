/*
 * Runs a transfer between enrolled accounts. The user picks an origin product, then an origin
 * account type, then a destination from the registered accounts loaded for that origin, and enters
 * an amount. On submit the fields are validated and a token is requested; an OTP keypad page is
 * pushed, and the transfer service is called only when the keypad value equals the stored token.
 * On success the app navigates to the summary page. Each handler reads what the previous step
 * stored in TransferBetweenAccounts and _registeredAccountsDestinationByUser, so the steps only
 * work in that order.
 */
using BilleteraMovil.Helpers;
using BilleteraMovil.Helpers.Extension;
using BilleteraMovil.Helpers.Utilities.Cache;
using BilleteraMovil.Models.Core;
using BilleteraMovil.Resources.Img;
using BilleteraMovil.Views._2_HomeNavigation.PageOptions;
using BilleteraMovil.Views._2_HomeNavigation.PageOptions.ValidaciónOTP;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.AppMovil.CoreWallet.Controls.ValidaciónOTP;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Models.PopUp;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess.Interface;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
using Telnotor.Net.Mobile.Wallet.Core.Entities.System;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

using static BilleteraMovil.Helpers.AppNavigationPage;

namespace BilleteraMovil.ViewModels._2_HomeNavigation
{
    /// <summary>
    /// Holds one transfer form's selections across several popups and the OTP page. Every step
    /// writes into the shared TransferBetweenAccounts object, which later steps and the transfer
    /// service read.
    /// </summary>
    public class VMPageTransferBetweeEnrolledAccounts : BaseProductViewModel
    {

        #region Variables

        /// <summary>
        /// Starts as the placeholder set in the constructor and becomes the destination popup's
        /// description once a destination is picked.
        /// </summary>
        private string _selectedDestinationAccount;
        /// <summary>
        /// Bound to the amount input; it is copied into TransferBetweenAccounts.AmountTransfer only
        /// when the transfer command runs.
        /// </summary>
        private decimal _transferAmount { get; set; }
        /// <summary>
        /// Collects the ids and names from each selection step and is passed whole to the transfer
        /// service and to the summary navigation.
        /// </summary>
        private Models.BindingObject.TransferBetweenAccounts _transferBetweenAccounts { get; set; }
        /// <summary>
        /// Destinations registered for the current origin account type; it is null until the first
        /// load and is replaced each time an origin account is chosen. The destination popup builds
        /// its items from it, and the destination handler matches the chosen item back to it by Id.
        /// </summary>
        private List<RegisteredAccount> _registeredAccountsDestinationByUser { get; set; }
        #endregion variables

        #region Properties

        /// <summary>
        /// Descripción de la cuenta destino seleccionada por el usuario.
        /// </summary>
        public string SelectedDestinationAccount
        {
            get { return _selectedDestinationAccount; }
            // The string given to OnPropertyChanged must match the property name, or bound views
            // won't refresh.
            set { _selectedDestinationAccount = value; OnPropertyChanged("SelectedDestinationAccount"); }
        }

        public Models.BindingObject.TransferBetweenAccounts TransferBetweenAccounts
        {
            get { return _transferBetweenAccounts; }
            set { _transferBetweenAccounts = value; OnPropertyChanged("TransferBetweenAccounts"); }
        }

        public ICommand TapGestureRecognizer_SelectedDestinationAccount { get; set; }

        public ICommand OnClick_TransferMoney { get; set; }

        public decimal TransferAmount
        {
            get { return _transferAmount; }
            set { _transferAmount = value; OnPropertyChanged("TransferAmount"); }
        }
        /// <summary>
        /// Propiedad que contiene la lista tipos de cuenta con valor en cuenta relacionados al producto selecionado por el usuario.
        /// </summary>
        private List<SelectAccountTypeByProductWithBalance> AccountsWithBalance { get; set; }

        #endregion Properties


        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        public VMPageTransferBetweeEnrolledAccounts() : base()
        {
            // Placeholder only; the destination command decides whether it can open by the origin
            // account id, not by this text.
            SelectedDestinationAccount = "Indica la cuenta destino";
            // Created up front, so the handlers' null checks pass and validation on an untouched
            // form sees zero ids and fails at the first check.
            TransferBetweenAccounts = new Models.BindingObject.TransferBetweenAccounts();

            #region Comands

            ///Comando para definir la accion realizada al seleccionar el producto origen
            TapGestureRecognizer_SelectedProduct = new Command(async () =>
                await ProductExtension.ActionEvent_SelectedProduct(async (s, e) => await PagePopUpListElement_EventHandlerSelectedProduct(s), nameof(VMPageTransferBetweeEnrolledAccounts)));

            /// Comando para definir la acción realizada al seleccionar la cuenta origen.
            TapGestureRecognizer_SelectedAccount = new Command(async () =>
                await ProductExtension.ActionEvent_SelectedAccount(SelectedProduct, _accountsTypeByProductSelected, AccountsWithBalance,
                                    (s, e) => PagePopUpListElement_EventHandlerSelectedAccount(s)));

            /// Comando para definir la acción a realizar al seleccionar la cuenta destino
            TapGestureRecognizer_SelectedDestinationAccount = new Command(async () => await ActionEvent_SelectedDestinationAccount());


            /// Comando para definir la acción a realizar al transferir el dinero
            OnClick_TransferMoney = new Command(async () => await ActionEvent_TransferMoney());
            #endregion Comands
        }


        /// <summary>
        /// Event handler asociado al pup del listado de productos.
        /// </summary>
        /// <param name="sender"></param>
        private async Task PagePopUpListElement_EventHandlerSelectedProduct(object sender)
        {
            // The cast of sender can throw; any failure in this block resets the origin account
            // label and is reported below.
            try
            {
                //Realizamos la conversion para capturar el valor de la respuesta seleccionada por el usuario
                PopUpListElementsIconDescription productPopup = (PopUpListElementsIconDescription)sender;
                ///Metodo para establecer los datos seleccionados por el usuario en el pup de seleccion de productos
                SetProductSelected(productPopup);

                // SetProductSelected has just written IdSelectedProduct from the same element, so
                // both id arguments carry the same value at this point.
                AccountsWithBalance =
                   await ProductExtension.ExistsProductById(productPopup.ElementoSeleccionado.IdElement, TransferBetweenAccounts.IdSelectedProduct, AccountsWithBalance);

                // A null list makes the lifted comparison false, so the account-type step is
                // skipped just as for an empty list.
                if (AccountsWithBalance?.Count > 0)
                {
                    // Replaces the list with the result filtered for the chosen product's name
                    // before the account types are checked.
                    AccountsWithBalance = GetAccountsWithBalance(AccountsWithBalance, TransferBetweenAccounts.NameSelectedProduct);
                    // The callback receives an account type and fills the same three origin fields
                    // that the account popup handler fills.
                    CheckAccountsTypeByProductSelected((selectedAccount) =>
                    {
                        if (TransferBetweenAccounts != null)
                        {
                            TransferBetweenAccounts.IdSelectedAccount = Convert.ToInt32(selectedAccount.ProductAccountId);
                            TransferBetweenAccounts.NameSelectedAccount = SelectedAccount;
                            TransferBetweenAccounts.idOwnerProductOwnerAccountTypeOrigin = selectedAccount.OwnerProductOwnerAccountTypeOriginId.ToString();
                        }
                        // The only origin account type is chosen here, not in the account popup,
                        // so its destination accounts are loaded here as that popup's handler does.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Runs in the main-thread callback after this handler has returned, so
                            // its outcome is not seen by the catch below.
                            await BilleteraMovil.Helpers.Extension.UtilitiesCoreWalletExtension.CallControlLoadingPopUp("Cargando...");
                            // The origin type id is kept as a string and parsed back here;
                            // Convert.ToInt32 of a null string yields 0.
                            _registeredAccountsDestinationByUser = await Helpers.Utilities.CoreWallet.UtilitiesCoreWallet.GetRegisteredAccounts(Convert.ToInt32(TransferBetweenAccounts.idOwnerProductOwnerAccountTypeOrigin));
                            await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                        });
                    });
                }
            }
            catch (Exception exception)
            {
                // Clears the origin account label so the form shows no account after a failed
                // lookup.
                SelectedAccount = "Indica la cuenta origen";
                string message = string.Empty;
                // An exception whose text contains "No se encontraron registros" means the product
                // has no accounts and gets the "not found" message; any other exception gets the
                // generic failure message.
                if (!exception.Message.Contains("No se encontraron registros"))
                    message = "Han surgido fallas al intentar consultar cuentas relacionadas al producto, por favor intenta nuevamente.";
                else
                    message = "No se encontraron cuentas relacionadas al producto, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";

                // Arguments are the technical message, the inner exception, a "Class() =>
                // Method();" location string, the user message and the title.
                AppNotificationException AppException = new AppNotificationException(exception.Message, exception,
                   $"{nameof(VMPageTransferBetweeEnrolledAccounts) + "() => " + nameof(PagePopUpListElement_EventHandlerSelectedProduct)}();",
                   message, "Han surgido fallas al intentar consultar cuentas relacionadas");
                // Reporting is queued on the main thread instead of being awaited in this handler.
                Device.BeginInvokeOnMainThread(async () => await TraceException(AppException, true));
            }
        }

        /// <summary>
        /// Método para guardar los datos del elemento seleccionado  por parte del usuario
        /// </summary>
        private void SetProductSelected(PopUpListElementsIconDescription popUpListElementsIconDescription)
        {
            //Dependiendo de la opción seleccionada por el usuario actualizamos la propiedad de la vista
            ItemIconDescription element = popUpListElementsIconDescription.ElementoSeleccionado;
            // A popup closed without a selection leaves every field unchanged.
            if (element != null)
            {
                // Stores the product id in the shared cache as well as in the view model.
                CachedData.OptionSelected = element.IdElement;
                SelectedProduct = element.DescriptionElement;
                ImgSelectedProduct = element.ImgElement;
                if (TransferBetweenAccounts != null)
                {
                    TransferBetweenAccounts.NameSelectedProduct = element.DescriptionElement;
                    TransferBetweenAccounts.IdSelectedProduct = element.IdElement;
                }

                // A new product invalidates the earlier origin account, so its label and icon go
                // back to the placeholder and the default card image.
                SelectedAccount = "Indica la cuenta origen";
                ImgSelectedAccount = ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_action_card.png", System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(ImageResources)).Assembly);
                /// Realizamos la consulta de los tipos de cuenta asociados al producto seleccionado por el usuario
                /// Solo se consultarán los tipos de cuenta registrados como origenes y destinos
                _accountsTypeByProductSelected = App.BDSQLite.SelectAccountTypeRegisteredInOriginsDestinationsByProduct(Convert.ToInt32(element.IdElement)).ToList();
                // Rebuilt from scratch, one wrapper per account type; an empty query gives an
                // empty list.
                AccountsWithBalance = new List<SelectAccountTypeByProductWithBalance>();
                foreach (var item in _accountsTypeByProductSelected)
                {
                    AccountsWithBalance.Add(new SelectAccountTypeByProductWithBalance(item));
                }
            }
        }

        /// <summary>
        ///  Event handler asociado al pup del listado de cuentas.
        /// </summary>
        /// <param name="sender"></param>
        private void PagePopUpListElement_EventHandlerSelectedAccount(object sender)
        {
            // The cast, the lookup and the property writes are all covered by the outer catch; the
            // deferred destination fetch has its own try.
            try
            {
                //Realizamos la conversion para capturar el valor de la respuesta seleccionada por el usuario
                PopUpListElementsIconDescriptionEnchanced accountPopup = (PopUpListElementsIconDescriptionEnchanced)sender;
                //Dependiendo de la opción seleccionada por el usuario actualizamos la propiedad de la vista
                ItemIconDescriptionEnchanced selectedAccountPopup = accountPopup?.ElementoSeleccionado;
                // First throws when no account type's Label equals the chosen upper description,
                // and a null selection throws inside the lambda; both go to the catch. A null
                // source list yields null instead.
                AccountType selectedAccount = _accountsTypeByProductSelected?.First(a => a.Label == selectedAccountPopup.UpperDescriptionElement);

                if (TransferBetweenAccounts != null)
                {
                    // Convert.ToInt32 of null returns 0, so a missing account leaves
                    // IdSelectedAccount at 0, which validation later rejects.
                    TransferBetweenAccounts.IdSelectedAccount = Convert.ToInt32(selectedAccount?.ProductAccountId);
                    TransferBetweenAccounts.NameSelectedAccount = selectedAccountPopup?.UpperDescriptionElement;
                    // Stays null when no account type was found; the destination command refuses
                    // to open while this is null or empty.
                    TransferBetweenAccounts.idOwnerProductOwnerAccountTypeOrigin = (selectedAccount != null ? selectedAccount.OwnerProductOwnerAccountTypeOriginId.ToString() : null);
                }

                ImgSelectedAccount = selectedAccountPopup?.ImgElement;
                SelectedAccount = selectedAccountPopup?.UpperDescriptionElement;

                // Queued to run after this method returns, so it needs its own try/catch for the
                // fetch.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        ///Invocamos el LoadingPage
                        await BilleteraMovil.Helpers.Extension.UtilitiesCoreWalletExtension.CallControlLoadingPopUp("Cargando...");
                        // Replaces the destination list for the newly chosen origin type; a null
                        // origin id parses to 0.
                        _registeredAccountsDestinationByUser = await Helpers.Utilities.CoreWallet.UtilitiesCoreWallet.GetRegisteredAccounts(Convert.ToInt32(TransferBetweenAccounts.idOwnerProductOwnerAccountTypeOrigin));
                        // The loading popup opened above is closed here once the destinations have
                        // loaded.
                        await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                    }
                    catch (Exception ex)
                    {
                        // Only the user message is set; the title is left empty.
                        AppNotificationException appException = new AppNotificationException(ex.Message, ex,
                                $"{nameof(VMPageTransferBetweeEnrolledAccounts) + "() => " + nameof(PagePopUpListElement_EventHandlerSelectedAccount)}();",
                                "Han surgido fallas al intentar consultar cuentas relacionadas, por favor intenta nuevamente.", "");
                        await TraceException(appException, true);
                    }
                });
            }
            catch (Exception exception)
            {
                AppNotificationException AppException = new AppNotificationException(exception.Message, exception,
                        $"{nameof(VMPageTransferBetweeEnrolledAccounts) + "() => " + nameof(PagePopUpListElement_EventHandlerSelectedAccount)}();",
                        "Han surgido fallas al intentar seleccionar la cuenta, por favor intenta nuevamente.", "");
                Device.BeginInvokeOnMainThread(async () => await TraceException(AppException, true));
            }
        }


        /// <summary>
        /// Método para realizar la apertura del pup con la 
        /// lista de cuentas registradas como destino.
        /// Se ejecuta al seleccionar la cuenta destino en el componente de transferencias.
        /// </summary>
        private async Task ActionEvent_SelectedDestinationAccount()
        {
            // Shared by the guard checks and the generic catch, which both set it before building
            // the exception.
            string message = string.Empty;
            try
            {
                // An origin account type must be chosen before destinations can be listed; the
                // thrown exception is caught by the first catch below and reported as is.
                if (string.IsNullOrEmpty(TransferBetweenAccounts?.idOwnerProductOwnerAccountTypeOrigin))
                {
                    message = "Es necesario seleccionar el tipo de cuenta origen de la transferencia";
                    throw new AppNotificationException(message, new Exception(message), $"{nameof(VMPageTransferBetweeEnrolledAccounts) + "() => "
                              + nameof(ActionEvent_SelectedDestinationAccount)}();", message, "");
                }
                // A null list or an empty one both fall to the else branch, which reports that
                // there are no usable destinations.
                if (_registeredAccountsDestinationByUser?.Count > 0)
                {
                    // One popup item per registered destination, in list order, each with the
                    // default card icon.
                    var listAccountTitular = new List<ItemIconDescription>();
                    foreach (var item in _registeredAccountsDestinationByUser)
                    {
                        ItemIconDescription ElementoTipoDocumentoTitular = new ItemIconDescription();
                        ElementoTipoDocumentoTitular.ImgElement = ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_action_card.png", System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(ImageResources)).Assembly);
                        // The label is the account name followed by four asterisks and what
                        // GetLastCharacters returns for 3; for example, name "Ahorros" with suffix
                        // "567" shows "Ahorros (****567)".
                        ElementoTipoDocumentoTitular.DescriptionElement = item.Name + " (****" + TasksGeneral.GetLastCharacters(item.InternalAccountIdentification, 3) + ")";
                        // The Id is carried as text, and
                        // PagePopUpListElement_SelectedDestinationAccount finds the account by
                        // comparing Id.ToString() with it.
                        ElementoTipoDocumentoTitular.StringIdElement = item.Id.ToString();

                        listAccountTitular.Add(ElementoTipoDocumentoTitular);
                    }
                    // Opens the list popup with PagePopUpListElement_SelectedDestinationAccount as
                    // its selection handler; after that this method just returns.
                    await ProductExtension.InvokePopUpListElement(listAccountTitular,
                        new EventHandler(PagePopUpListElement_SelectedDestinationAccount),
                        "Selecciona cuenta destino");
                    return;
                }
                else
                {
                    message = "No existen cuentas registradas relacionadas con el tipo de cuenta origen seleccionado que permitan ejecutar transferencias.";
                    throw new AppNotificationException(message, new Exception(message), $"{nameof(VMPageTransferBetweeEnrolledAccounts) + "() => "
                                + nameof(ActionEvent_SelectedDestinationAccount)}();", message, "");

                }
            }
            catch (AppNotificationException exception)
            {
                // Covers the two guard exceptions above as well as any AppNotificationException
                // raised while building or opening the popup.
                Device.BeginInvokeOnMainThread(async () =>
                    await TraceException(exception, true));
            }
            catch (Exception exception)
            {
                // Uses the same "No se encontraron registros" test as the product handler to
                // choose between the "no accounts" and the generic message.
                if (!exception.Message.Contains("No se encontraron registros"))
                    message = "Han surgido fallas al intentar seleccionar la cuenta, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
                else
                    message = "No existen cuentas registradas relacionadas con el tipo de cuenta origen seleccionado que permitan ejecutar transferencias, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";

                AppNotificationException AppException = new AppNotificationException(exception.Message, exception,
                   $"{nameof(VMPageTransferBetweeEnrolledAccounts) + "() => " + nameof(PagePopUpListElement_EventHandlerSelectedProduct)}();",
                   message, "Han surgido fallas al intentar consultar cuentas relacionadas");
                Device.BeginInvokeOnMainThread(async () => await TraceException(AppException, true));
            }
        }

        /// <summary>
        /// Método para tomar el Event_handler se se ejecuyta al seleccionar la cuenta de destino.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PagePopUpListElement_SelectedDestinationAccount(object sender, EventArgs e)
        {
            try
            {
                //Realizamos el casteo para capturar el elemento seleccionado
                PopUpListElementsIconDescription destinationPopup = (PopUpListElementsIconDescription)sender;

                //Dependiendo del elemento seleccionado obtenemos su descripción e id
                ItemIconDescription selectedAccount = destinationPopup.ElementoSeleccionado;
                // Find returns null when no Id matches, and a null list yields null, so the
                // binding object is left untouched in either case.
                RegisteredAccount account = _registeredAccountsDestinationByUser?.Find(a =>
                a.Id.ToString() == selectedAccount.StringIdElement);
                // The destination fields are written only for a matched account, yet the label
                // below is updated either way.
                if (TransferBetweenAccounts != null && account != null)
                {
                    // This field is the one CheckMandatoryFieldsTransfer tests for a chosen
                    // destination.
                    TransferBetweenAccounts.IdSelectedAccountDestinations = account.InternalAccountIdentification;
                    TransferBetweenAccounts.ToProductAcctIdSelectedAccountDestinations = account.ProductAccountId.ToString();
                    // Holds the same internal identification as IdSelectedAccountDestinations.
                    TransferBetweenAccounts.AccountNumberDestinations = account.InternalAccountIdentification;
                    TransferBetweenAccounts.NameSelectedAccountDestinations = account.Name;
                }
                // Shows the chosen item's "Name (****suffix)" text in place of the placeholder.
                SelectedDestinationAccount = selectedAccount?.DescriptionElement;
            }
            catch (Exception exception)
            {
                string message = string.Empty;
                if (!exception.Message.Contains("No se encontraron registros"))
                    message = "Han surgido fallas al intentar seleccionar la cuenta, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
                else
                    message = "No existen cuentas registradas relacionadas con el tipo de cuenta origen seleccionado que permitan ejecutar transferencias, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";

                AppNotificationException AppException = new AppNotificationException(exception.Message, exception,
                    $"{nameof(VMPageTransferBetweeEnrolledAccounts) + "() => " + nameof(PagePopUpListElement_SelectedDestinationAccount)}();",
                    message, "Han surgido fallas al intentar seleccionar la cuenta");
                Device.BeginInvokeOnMainThread(async () => await TraceException(AppException, true));
            }
        }


        /// <summary>
        /// Método para transferir al dinero a la cuenta seleccionada
        /// </summary>
        protected async Task ActionEvent_TransferMoney()
        {

            try
            {
                // The amount is copied before validation, so the check sees the current input.
                TransferBetweenAccounts.AmountTransfer = TransferAmount;
                //Verificamos los campos obligatorios en la validacion del formulario
                string messageError = string.Empty;
                // The check stops at the first missing field and passes its message back by ref.
                if (!CheckMandatoryFieldsTransfer(ref messageError))
                {
                    // Only a toast is shown; the method returns before the loading popup is opened
                    // or a token is requested.
                    Device.BeginInvokeOnMainThread(() =>
                         AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertecia",
                         messageError, TypesMessage.Warning));
                    return;
                }

                ///Cargando la página
                await Helpers.Extension.UtilitiesCoreWalletExtension.CallControlLoadingPopUp("Cargando...");

                //Generamos el token para realizar la transferencia
                Task<string> tokenTask = Helpers.Utilities.CoreWallet.UtilitiesCoreWallet.GenerateToken(TransferBetweenAccounts?.IdSelectedAccount.ToString().PadLeft(2, '0'));

                //Verificamos si se generó o no la exception
                if (tokenTask.Status == TaskStatus.Faulted && tokenTask.Exception != null)
                {
                    // The token request sends IdSelectedAccount padded to two digits (7 gives
                    // "07", 12 stays "12"). Status is read right after the call, so only a fault
                    // that has already happened is handled here; a later fault comes out of the
                    // await in SuccessGenerateToken and lands in the catches below.
                    TaskErrorResponse.ShowErrorTaskResponse(tokenTask);
                    return;
                }

                //Indicamos que vamos a realizar una accion si y solo si la task finaliza sin excepciones
                await SuccessGenerateToken(tokenTask);
            }
            catch (AppNotificationException exception)
            {
                // Covers exceptions thrown as AppNotificationException by the token step, which
                // are traced without being wrapped.
                Device.BeginInvokeOnMainThread(async () =>
                    await TraceException(exception, true));
            }
            catch (Exception exception)
            {
                // Any other exception is wrapped with the generic transfer-failure message.
                AppNotificationException AppException = new AppNotificationException(exception.Message, exception,
                  $"{nameof(VMPageTransferBetweeEnrolledAccounts) + "() => " + nameof(ActionEvent_TransferMoney)}();",
                  "Han surgido fallas al realizar la transferencia, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.", "");
                Device.BeginInvokeOnMainThread(async () => await TraceException(AppException, true));
            }
        }

        /// <summary>
        /// Método para continuar con la transferencia al generar el token exitosamente.
        /// </summary>
        /// <param name="tokenTask">Respuesta de la consulta del token.</param>
        private async Task SuccessGenerateToken(Task<string> tokenTask)
        {
            // Awaiting rethrows a token-generation failure to ActionEvent_TransferMoney's catches.
            string token = await tokenTask;
            // A null or empty token closes the loading popup and shows a server warning, and no
            // keypad page is shown.
            if (TransferBetweenAccounts != null && !string.IsNullOrEmpty(token))
            {
                // This value is what the keypad entry is compared against before any transfer is
                // sent.
                TransferBetweenAccounts.TokenOTP = token;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // A new keypad page is made on each attempt, and its entry event is hooked
                    // before the page is pushed.
                    PageTecladoValidacionOTP pageTeclado = new PageTecladoValidacionOTP();
                    pageTeclado.EventHandler_OTPTokenEntered += async (s, e) => await PageTecladoValidacionOTP_EventHandler_OTPTokenEntered(s);
                    await Application.Current.MainPage.Navigation.PushAsync(pageTeclado);
                });
            }
            else
            {
                // The loading popup opened before the token request is closed only on this failure
                // path in this method.
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertencia", "Se han presentado problemas con el servidor al generar el token de validación. Inténtelo nuevamente en unos minutos.", TypesMessage.Warning);
            }
        }

        /// <summary>
        /// Método para verificar si los campos obligatorios del componente «TransferenciaEntreCuentasInscritas» han sido validados
        /// </summary>
        /// <param name="messageError">string en cuestión con el error que arroje la función en caso de existir</param>
        /// <returns>true: si todos los campos de «TransferenciaEntreCuentasInscritas» están debidamente diligenciados
        /// false: si al menos uno de los campos de «TransferenciaEntreCuentasInscritas» No está debidamente diligenciado</returns>
        private bool CheckMandatoryFieldsTransfer(ref string messageError)
        {
            // The checks run in form order and the first failure wins; for example, a product with
            // no origin account gives "Es necesario seleccionar la cuenta origen".
            if (TransferBetweenAccounts.IdSelectedProduct == 0)
            {
                messageError = "Es necesario seleccionar el producto origen";
                return false;
            }
            // Also catches an origin account whose id was converted from null to 0.
            if (TransferBetweenAccounts.IdSelectedAccount == 0)
            {
                messageError = "Es necesario seleccionar la cuenta origen";
                return false;
            }
            // Checks IdSelectedAccountDestinations, which is set only when the destination popup
            // selection matched a registered account.
            if (string.IsNullOrEmpty(TransferBetweenAccounts.IdSelectedAccountDestinations))
            {
                messageError = "Es necesario seleccionar la cuenta destino";
                return false;
            }
            // Zero is the decimal default, so an amount that was never entered fails here.
            if (TransferBetweenAccounts.AmountTransfer == decimal.Zero)
            {
                messageError = "Monto de la transferencia requerido";
                return false;
            }

            // True only when all four checks above pass.
            return true;
        }

        /// <summary>
        /// Método para validar el token generado para realizar el envío de dinero.
        /// </summary>
        /// <param name="sender">Event.</param>
        private async Task PageTecladoValidacionOTP_EventHandler_OTPTokenEntered(object sender)
        {
            // Reads the value entered on the keypad page that raised the event.
            string encryptedOTPEntered = ((ViewTecladoValidacionOTP)sender).OTPTokenEntered;
            // A plain string comparison with the stored TokenOTP; on a mismatch the loading popup
            // is closed, a warning is shown, and no transfer is sent.
            if (!TransferBetweenAccounts.TokenOTP.Equals(encryptedOTPEntered))
            {
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertencia", "El Token de verificación ingresado no coincide con el token enviado.", TypesMessage.Warning);
                return;
            }


            // Reached only when the entered value equals the stored token.
            await TransferMoney();

        }

        /// <summary>
        /// Método para realizar el envio de dinero entre cuentas inscritas.
        /// </summary>
        private async Task TransferMoney()
        {
            string messageError = string.Empty;
            try
            {
                // The service gets the whole binding object, including TokenOTP, the amount and
                // the origin and destination ids.
                Task<bool> transferTask = Helpers.Utilities.CoreWallet.UtilitiesCoreWallet.TransfersBetweenRegisteredAccountWithToken(TransferBetweenAccounts);

                // As with the token, only a fault already present when Status is read is handled
                // here; later faults come out of the await in SuccessTransfer.
                if (transferTask.Status == TaskStatus.Faulted && transferTask.Exception != null)
                {
                    TaskErrorResponse.ShowErrorTaskResponse(transferTask);
                    return;
                }
                // SuccessTransfer throws on a declined result, and that exception is caught by the
                // first catch below.
                messageError = await SuccessTransfer(transferTask, messageError);
            }
            catch (AppNotificationException exception)
            {
                // Covers the "Transacción declianada" exception from SuccessTransfer along with
                // other AppNotificationExceptions.
                Device.BeginInvokeOnMainThread(async () =>
                    await TraceException(exception, true));
            }
            catch (Exception exception)
            {
                // Besides the wrapped exception, the extension gets the text "One or more errors
                // occurred", which is the default message of AggregateException, and a
                // service-outage message as the alternative.
                AppNotificationExceptionExtension.SendExceptionWithConditionalContain(new AppNotificationException(exception.Message, exception,
                                                     $"{nameof(VMPageTransferBetweeEnrolledAccounts) + "() => " + nameof(TransferMoney)}();",
                                                     "Han surgido fallas al realizar la transferencia, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.", "Han surgido fallas al intentar transferir"),
                                                     "One or more errors occurred", "Nuestro servicio está experimentando un problema en este momento. Estamos trabajando en ello y esperamos restaurar la funcionalidad en breve. Disculpa las molestias.",
                                                      true);
            }
        }

        /// <summary>
        /// Método en respuesta al éxito del servicio de transferencia.
        /// </summary>
        /// <param name="transferTask">Resultado del servicio.</param>
        /// <param name="messgError">Mensaje de error para la excepción.</param>
        /// <returns>Mensgae de error.</returns>
        private async Task<string> SuccessTransfer(Task<bool> transferTask, string messgError)
        {
            string messageError = messgError;
            // Called before the result is read, so the loading popup is closed whether the
            // transfer succeeds or is declined.
            AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
            // Awaiting rethrows a service failure to TransferMoney's catches; a false result means
            // the transfer was declined.
            if (await transferTask)
            {
                // Navigation to the summary page with the binding object and the success toast
                // both run on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                     {
                         ///Navegamos la página de resúmen de la transferencia a cuentas inscritas
                         ///transferencia exitosa
                         NavigateOnFlowTransfers(PageNavigateOnTransfers.SummaryTransferBetweenRegisteredAccounts,transferBetweenAccounts: TransferBetweenAccounts);
                         //Mensaje de toast
                         AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("confirmation", "¡Transferencia exitosa!\r\nGracias por usar nuestros servicios.", TypesMessage.Success);
                     });
            }
            else
            {
                // A declined transfer becomes an AppNotificationException with the generic failure
                // message, which TransferMoney's first catch traces.
                messageError = "Han surgido fallas al realizar la transferencia, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
                throw new AppNotificationException("Transacción declianada", new Exception(messageError),
                $"{nameof(VMPageTransferBetweeEnrolledAccounts) + "() => " + nameof(TransferMoney)}();", messageError, "Han surgido fallas al intentar transferir");
            }

            // Reached only on success, when the message is still the value passed in.
            return messageError;
        }
    }
}
