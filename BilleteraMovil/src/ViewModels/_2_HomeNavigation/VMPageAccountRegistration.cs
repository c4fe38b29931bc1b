/*
 * Drives the account registration form: the user picks a product, then one of that product's
 * account types, then a document type, and fills in the document number, account number and alias
 * bound to AccountRegistration. Saving runs CheckMandatoryFields first, then requests a token for
 * the selected account id and opens the OTP keypad page. The token the service returned is kept in
 * AccountRegistration.TokenOTP and compared with what the user types. Only on a match is the
 * registration sent, and success navigates to the registered account view. The selection handlers
 * share _accountsTypeByProductSelected and AccountRegistration, so the product must be chosen
 * before the account list is loaded by this class.
 */
using BilleteraMovil.Helpers;
using BilleteraMovil.Helpers.Extension;
using BilleteraMovil.Helpers.Utilities.CoreWallet;
using BilleteraMovil.Models.BindingObject;
using BilleteraMovil.Views._2_HomeNavigation.PageOptions.ValidaciónOTP;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Models.PopUp;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
using Telnotor.Net.Mobile.Wallet.Core.Entities.System;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BilleteraMovil.ViewModels._2_HomeNavigation
{
    /// <summary>
    /// Builds on BaseProductViewModel for the shared product and account selection state
    /// (SelectedProduct, SelectedAccount, their images and _accountsTypeByProductSelected) and adds
    /// the document type and the registration model.
    /// </summary>
    public class VMPageAccountRegistration : BaseProductViewModel
    {
        #region Declarations

        /// <summary>
        /// Campo que almacena el tipo de documento seleccionado
        /// </summary>
        private string _selectedDocumentType;

        /// <summary>
        /// Campo que almacena el modelo de la inscripción a registrar
        /// </summary>
        private AccountRegistration _accountRegistration { get; set; }

        #endregion

        #region Atributos

        /// <summary>
        /// Atributo para manejo del tipo de documento seleccionado
        /// </summary>
        public string SelectedDocumentType
        {
            get { return _selectedDocumentType; }
            // Raises the change notification by name string so the bound document type label
            // refreshes; the constructor and the document type handler both go through this
            // setter.
            set { _selectedDocumentType = value; OnPropertyChanged("SelectedDocumentType"); }
        }

        /// <summary>
        /// Atributo que maneja el modelo de registro de inscripción
        /// </summary>
        public AccountRegistration AccountRegistration
        {
            get
            {
                return _accountRegistration;
            }

            set
            {
                _accountRegistration = value;
                OnPropertyChanged(nameof(AccountRegistration));
            }
        }

        #endregion

        #region Comandos

        /// <summary>
        /// Comando que ejecuta la pantalla de selección del tipo de documento
        /// </summary>
        public ICommand TapGestureRecognizer_SelectedDocumentType { get; set; }

        /// <summary>
        /// Comando que ejecuta el guardado de la inscripción de la cuenta
        /// </summary>
        public Command Button_SaveAccount { get; set; }

        #endregion

        /// <summary>
        /// Constructor de la clase VMPageAccountRegistration
        /// </summary>
        public VMPageAccountRegistration()
        {
            // Placeholder label shown until a document type is chosen; validation never reads this
            // text and checks IdentificationDocument.DocumentType instead.
            SelectedDocumentType = "Tipo de documento";
            // Writes the backing field directly, so no change notification fires during
            // construction.
            _accountRegistration = new AccountRegistration();
            // The nested document is created up front because the document type handler writes
            // into it without checking it for null.
            _accountRegistration.IdentificationDocument = new IdentificationDocument();
            // The product and account tap commands are inherited members; the product helper
            // receives this class name along with the handler that takes the chosen product.
            TapGestureRecognizer_SelectedProduct = new Command(async () =>
            {
                await ProductExtension.ActionEvent_SelectedProduct(PagePopUpListElement_EventHandlerSelectedProduct, "VMPageAccountRegistration");
            });

            TapGestureRecognizer_SelectedAccount = new Command(async () =>
            {
                // Uses the account type list that SetProductSelected fills, so the account popup
                // depends on a product having been picked first.
                await ProductExtension.ActionEvent_SelectedAccount(SelectedProduct, _accountsTypeByProductSelected, PagePopUpListElement_EventHandlerSelectedAccount);
            });

            TapGestureRecognizer_SelectedDocumentType = new Command(async () =>
            {
                await ActionEvent_SelectedDocumentType();
            });

            // Exceptions are handled inside the called methods rather than by the command itself.
            Button_SaveAccount = new Command(async () => {
                await ActionEvent_SaveAccount();
            });
        }

        /// <summary>
        /// Evento que gestiona el producto seleccionado por el usuario
        /// </summary>
        /// <param name="sender">Objeto que contiene los eventos de la página</param>
        /// <param name="e">EventArgs</param>
        private void PagePopUpListElement_EventHandlerSelectedProduct(object sender, EventArgs e)
        {
            try
            {
                // The popup passes itself as sender; a direct cast of any other sender throws
                // InvalidCastException, which the catch below reports.
                PopUpListElementsIconDescription popUpListElementsIconDescription = (PopUpListElementsIconDescription)sender;
                SetProductSelected(popUpListElementsIconDescription);
                // When the base helper invokes the callback with an account, its ProductAccountId
                // and the current SelectedAccount text are copied into the registration.
                CheckAccountsTypeByProductSelected(selectedAccount =>
                {
                    if (AccountRegistration != null)
                    {
                        AccountRegistration.IdSelectedAccount = Convert.ToInt32(selectedAccount.ProductAccountId);
                        AccountRegistration.NameSelectedAccount = SelectedAccount;
                    }
                });
            }
            catch (Exception exception)
            {
                // Any failure in the selection is wrapped with a user message about missing
                // accounts and a title, then traced on the main thread.
                AppNotificationException AppException = new AppNotificationException(exception.Message, exception, $"{nameof(VMPageAccountRegistration)}() => {nameof(PagePopUpListElement_EventHandlerSelectedProduct)}();", "No se encontraron cuentas relacionadas al producto, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.", "Han surgido fallas al intentar consultar cuentas relacionadas al producto");
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await TraceException(AppException);
                });
            }
        }

        /// <summary>
        /// Metodo encargado de asignar los atributos de la clase con la información del producto seleccionado
        /// </summary>
        /// <param name="popUpListElementsIconDescription">Objeto que contiene la información básica del producto seleccionado</param>
        private void SetProductSelected(PopUpListElementsIconDescription popUpListElementsIconDescription)
        {
            // A null selection changes nothing.
            ItemIconDescription selectedProduct = popUpListElementsIconDescription.ElementoSeleccionado;
            if (selectedProduct != null)
            {
                // Matches the chosen entry to a stored product by its label text; if none matches,
                // productOwnerCreated is null, and Convert.ToInt32 on the null id yields 0, which
                // CheckMandatoryFields rejects as no product selected.
                Telnotor.Net.Mobile.Wallet.Core.Entities.System.Product productOwnerCreated = App.BDSQLite.SelectProductsFromAnOwner().Find(p => p.Label == selectedProduct.DescriptionElement);
                SelectedProduct = selectedProduct.DescriptionElement;
                ImgSelectedProduct = selectedProduct.ImgElement;
                AccountRegistration.NameSelectedProduct = selectedProduct.DescriptionElement;
                AccountRegistration.IdSelectedProduct = Convert.ToInt32(productOwnerCreated?.Id);
                // Changing product clears the previous account, since account types are loaded per
                // product; the id 0 makes validation ask for an account again.
                AccountRegistration.IdSelectedAccount = 0;
                AccountRegistration.NameSelectedAccount = string.Empty;
                SelectedAccount = "Indica la cuenta";
                // Restores the default card icon alongside the placeholder text.
                ImgSelectedAccount = ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_action_card.png", typeof(Resources.Img.ImageResources).GetTypeInfo().Assembly);
                _accountsTypeByProductSelected = new List<AccountType>();
                // Reloads the account types registered for this product id; with an unmatched
                // product the query runs for id 0.
                _accountsTypeByProductSelected = App.BDSQLite.SelectAccountTypeRegisteredInOriginsDestinationsByProduct(Convert.ToInt32(productOwnerCreated?.Id)).ToList();
            }
        }

        /// <summary>
        /// Metodo encargado de asignar la cuenta seleccionada a la inscripción
        /// </summary>
        /// <param name="sender">Componente que ejecuta la accion</param>
        /// <param name="e">EventArgs</param>
        private void PagePopUpListElement_EventHandlerSelectedAccount(object sender, EventArgs e)
        {
            PopUpListElementsIconDescription popUpListElementsIconDescription = (PopUpListElementsIconDescription)sender;
            ItemIconDescription selectedAccountPopup = popUpListElementsIconDescription?.ElementoSeleccionado;

            // Finds the AccountType whose Label equals the chosen entry's text; First takes the
            // earliest match, so duplicate labels resolve to the first account type in the list.
            AccountType selectedAccount = _accountsTypeByProductSelected.First(a => a.Label == selectedAccountPopup?.DescriptionElement);

            if (AccountRegistration != null)
            {
                // A null ProductAccountId converts to 0, which validation treats as no account
                // selected.
                AccountRegistration.IdSelectedAccount = Convert.ToInt32(selectedAccount?.ProductAccountId);
                AccountRegistration.NameSelectedAccount = selectedAccountPopup?.DescriptionElement;
            }

            // Display text and icon are updated even when AccountRegistration is null.
            SelectedAccount = selectedAccountPopup?.DescriptionElement;
            ImgSelectedAccount = selectedAccountPopup?.ImgElement;
        }

        /// <summary>
        /// Evento que muestra los tipos de documento configurados para su selección
        /// </summary>    
        protected async Task ActionEvent_SelectedDocumentType()
        {
            try
            {
                // A null list makes documentsTypes?.Count > 0 false, the same as an empty list, so
                // both reach the throw below.
                List<DocumentType> documentsTypes = App.BDSQLite.SelectDocumentsTypes();
                if (documentsTypes?.Count > 0)
                {
                    List<ItemIconDescription> documentTypesOptions = new List<ItemIconDescription>();
                    foreach (var docType in documentsTypes)
                    {
                        // Only the id and name are carried into the popup; the selection handler
                        // later looks the acronym up again by this id.
                        ItemIconDescription itemIcon = new ItemIconDescription
                        {
                            IdElement = Convert.ToInt32(docType.Id),
                            DescriptionElement = docType.Name
                        };
                        documentTypesOptions.Add(itemIcon);
                    }
                    // Opens the list popup titled for identification type, with
                    // PopUpDropList_EventHandlerSelectedDocumentType as the selection callback.
                    await ProductExtension.InvokePopUpListElement(documentTypesOptions, PopUpDropList_EventHandlerSelectedDocumentType, "Tipo de identificación");
                }
                else
                {
                    string exceptionMessage = "No se encontraron tipos de documento configurados, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
                    // Thrown so that the AppNotificationException catch below traces it; that
                    // catch comes before the general one, so this exception is not wrapped a
                    // second time.
                    throw new AppNotificationException(exceptionMessage, new Exception(exceptionMessage), $"{nameof(VMPageAccountRegistration)}() => {nameof(ActionEvent_SelectedDocumentType)}();", exceptionMessage, "");
                }
            }
            catch (AppNotificationException exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await TraceException(exception);
                });
            }
            catch (Exception exception)
            {
                // Other failures are wrapped with the same user message plus a title before being
                // traced.
                AppNotificationException AppException = new AppNotificationException(exception.Message, exception, $"{nameof(VMPageAccountRegistration)}() => {nameof(ActionEvent_SelectedDocumentType)}();", "No se encontraron tipos de documento configurados, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.", "Han surgido fallas al intentar consultar tipos de documento configurados");
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await TraceException(AppException);
                });
            }
        }

        /// <summary>
        /// Metodo encargado de asignar los atributos de la clase con el tipo de documento seleccionado
        /// </summary>
        /// <param name="sender">Objeto que contiene los eventos de la página</param>
        /// <param name="e">EventArgs</param>
        private void PopUpDropList_EventHandlerSelectedDocumentType(object sender, EventArgs e)
        {
            try
            {
                PopUpListElementsIconDescription popUpListElementsIconDescription = (PopUpListElementsIconDescription)sender;
                ItemIconDescription selectedDocumentType = popUpListElementsIconDescription.ElementoSeleccionado;
                // Both the model and a chosen item are required; otherwise the previous selection
                // stays as it was.
                if (_accountRegistration != null && selectedDocumentType != null)
                {
                    SelectedDocumentType = selectedDocumentType.DescriptionElement;
                    _accountRegistration.IdentificationDocument.IdDocumentType = selectedDocumentType.IdElement;
                    _accountRegistration.IdentificationDocument.DocumentType = selectedDocumentType.DescriptionElement;
                    // Queries the document types again to fetch the acronym for the chosen id; if
                    // that id is no longer present, the acronym becomes null.
                    _accountRegistration.IdentificationDocument.AcronymDocumentType = App.BDSQLite.SelectDocumentsTypes().Find(dt => dt.Id == selectedDocumentType.IdElement)?.Acronym;
                }
            }
            catch (Exception exception)
            {
                AppNotificationException AppException = new AppNotificationException(exception.Message, exception, $"{nameof(VMPageAccountRegistration)}() => {nameof(PopUpDropList_EventHandlerSelectedDocumentType)}();", "No se pudo seleccionar el tipo de documento, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.", "Han surgido fallas al intentar seleccionar tipo de documento configurado");
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await TraceException(AppException);
                });
            }
        }

        /// <summary>
        /// Metodo que ejecuta el guardado de la inscripción de la cuenta 
        /// </summary>
        /// <returns>Retorna la tarea y muestra los mensajes de validaciones</returns>
        private async Task ActionEvent_SaveAccount()
        {
            // CheckMandatoryFields fills this with the message of the first rule that fails.
            string messageError = string.Empty;

            try
            {
                // Validation runs before any popup or service call, so an incomplete form only
                // shows a warning toast.
                if (!CheckMandatoryFields(ref messageError))
                {
                    Device.BeginInvokeOnMainThread(() => AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertecia", messageError, TypesMessage.Warning));
                    return;
                }

                // The loading popup opened here is closed by the empty-token branch in
                // SuccessGenerateToken, by an OTP mismatch, or by a successful registration.
                await UtilitiesCoreWalletExtension.CallControlLoadingPopUp();

                // The account id is left-padded to two digits, so 7 becomes "07" while 12 stays
                // "12"; the task is not awaited yet.
                Task<string> tokenTask = UtilitiesCoreWallet.GenerateToken(AccountRegistration.IdSelectedAccount.ToString().PadLeft(2, '0'));

                // Only a task already faulted when returned is handled here; a failure that
                // happens later is raised by the await inside SuccessGenerateToken and reaches the
                // catch below.
                if (tokenTask.Status == TaskStatus.Faulted && tokenTask.Exception != null)
                {
                    TaskErrorResponse.ShowErrorTaskResponse(tokenTask);
                    return;
                }

                await SuccessGenerateToken(tokenTask);
            }
            catch (Exception exception)
            {
                AppNotificationException AppException = new AppNotificationException(exception.Message, exception, $"{nameof(VMPageAccountRegistration)}() => {nameof(ActionEvent_SaveAccount)}();", "No se pudo generar el token, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.", "Han surgido fallas al intentar registrar la cuenta");
                // Hands the wrapped error to the shared reporter with a service-error substring
                // and a replacement message; the false argument differs from the true used after
                // registration.
                AppNotificationExceptionExtension.SendExceptionWithConditionalContain(AppException, "One or more errors occurred. (Ha ocurrido un error procesando la petición.)", "Nuestro servicio está experimentando un problema en este momento. Estamos trabajando en ello y esperamos restaurar la funcionalidad en breve. Disculpa las molestias.", false);
            }
        }

        /// <summary>
        /// Metodo encargado de redireccionar a la page del Teclado OTP
        /// </summary>
        /// <param name="tokenTask">response del servicio</param>
        private async Task SuccessGenerateToken(Task<string> tokenTask)
        {
            // Awaiting here rethrows any failure of the token request into the catch of
            // ActionEvent_SaveAccount.
            string tokenResponse = await tokenTask;
            // An empty or null token is treated as a server problem: the loading popup is closed
            // and a warning is shown.
            if (AccountRegistration != null && !string.IsNullOrEmpty(tokenResponse))
            {
                // The token is stored so the OTP handler can compare the user's entry against it.
                AccountRegistration.TokenOTP = tokenResponse;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    PageTecladoValidacionOTP pageTecladoValidacionOTP = new PageTecladoValidacionOTP();
                    // The keypad raises this event with its view as sender; every save creates a
                    // new page and a new subscription.
                    pageTecladoValidacionOTP.EventHandler_OTPTokenEntered += async (object s, EventArgs e) => {
                        await PageTecladoValidacionOTP_EventHandler_OTPTokenEntered(s);
                    };

                    // Page creation and navigation both run on the main thread.
                    await Application.Current.MainPage.Navigation.PushAsync(pageTecladoValidacionOTP, true);
                });
            }
            else
            {
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertencia", "Se han presentado problemas con el servidor al generar el token de validación. Inténtelo nuevamente en unos minutos.", TypesMessage.Warning);
            }
        }

        /// <summary>
        /// Metodo que valida los datos obligatorios para la inscripción
        /// </summary>
        /// <param name="messageError">mensaje de error</param>
        /// <returns>Retorna un bool indicando si los datos son correctos</returns>
        private bool CheckMandatoryFields(ref string messageError)
        {
            // Checks run in form order and stop at the first failure, so only one message is shown
            // at a time; an id of 0 means nothing was selected.
            if (AccountRegistration.IdSelectedProduct == 0)
            {
                messageError = "Es necesario seleccionar el producto a inscribir";
                return false;
            }

            if (AccountRegistration.IdSelectedAccount == 0)
            {
                messageError = "Es necesario seleccionar la cuenta a incribir";
                return false;
            }

            // DocumentType is set only by the document type selection handler.
            if (String.IsNullOrEmpty(AccountRegistration.IdentificationDocument?.DocumentType))
            {
                messageError = "Es necesario seleccionar un tipo de documento";
                return false;
            }

            if (String.IsNullOrEmpty(AccountRegistration.IdentificationDocument?.DocumentNumber))
            {
                messageError = "Es necesario describir el número de documento";
                return false;
            }

            // The document number must be 5 to 16 characters inclusive: "1234" fails, while
            // "12345" and a 16-character number pass; the empty case was already rejected above.
            if (AccountRegistration.IdentificationDocument?.DocumentNumber.Length < 5 || AccountRegistration.IdentificationDocument?.DocumentNumber.Length > 16)
            {
                messageError = "Número de identificación inválido";
                return false;
            }

            if (String.IsNullOrEmpty(AccountRegistration.AccountNumber))
            {
                messageError = "Es necesario describir el número de la cuenta";
                return false;
            }

            // Account numbers shorter than 3 characters fail; no upper length is checked.
            if (AccountRegistration.AccountNumber.Length < 3)
            {
                messageError = "Número de cuenta inválido";
                return false;
            }

            // The alias is the last required field and is checked only for being non-empty.
            if (String.IsNullOrEmpty(AccountRegistration.Nickname))
            {
                messageError = "Es necesario describir el alias para identificar la cuenta";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Metodo delegado que se ejecuta en base a la página Teclado y Validación OTP
        /// </summary>
        /// <param name="sender">Objeto que contiene los eventos de la página</param>       
        /// <returns>Retorna la tarea</returns>
        private async Task PageTecladoValidacionOTP_EventHandler_OTPTokenEntered(object sender)
        {
            // The sender is the keypad view, whose OTPTokenEntered holds the digits the user
            // typed.
            var OTPTokenEntered = ((Telnotor.AppMovil.CoreWallet.Controls.ValidaciónOTP.ViewTecladoValidacionOTP)sender).OTPTokenEntered;
            // string.Equals makes an exact ordinal comparison with the token stored in
            // SuccessGenerateToken; a mismatch closes the loading popup and shows a warning
            // instead of registering.
            if (!AccountRegistration.TokenOTP.Equals(OTPTokenEntered))
            {
                // The close task is discarded, so the toast is requested without waiting for the
                // popup to close.
                _ = AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertencia", "El Token de verificación ingresado no coincide con el token enviado.", TypesMessage.Warning);
            }
            else
            {
                await RegisterAccountWithToken();
            }
        }

        /// <summary>
        /// Metodo que consume el servicio de registro
        /// </summary>
        /// <returns>Retorna una tarea</returns>
        private async Task RegisterAccountWithToken()
        {
            try
            {
                // Follows the same pattern as the token request: only an already-faulted task is
                // handled here, and later faults surface at the await in SuccessRegistration.
                Task<bool> registrationTask = UtilitiesCoreWallet.RegisterAccount(AccountRegistration);

                if (registrationTask.Status == TaskStatus.Faulted && registrationTask.Exception != null)
                {
                    TaskErrorResponse.ShowErrorTaskResponse(registrationTask);
                    return;
                }

                await SuccessRegistration(registrationTask);
            }
            catch (AppNotificationException exception)
            {
                // An AppNotificationException is traced as it is, while any other exception is
                // wrapped below.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await TraceException(exception);
                });
            }
            catch (Exception exception)
            {
                AppNotificationException AppException = new AppNotificationException(exception.Message, exception, $"{nameof(VMPageAccountRegistration)}() => {nameof(RegisterAccountWithToken)}();", "No se pudo registrar la cuenta, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.", "¡Error! Han surgido fallas al intentar registrar la cuenta");
                // The true flag and the shorter substring differ from the call made on the token
                // path.
                AppNotificationExceptionExtension.SendExceptionWithConditionalContain(AppException, "One or more errors occurred", "Nuestro servicio está experimentando un problema en este momento. Estamos trabajando en ello y esperamos restaurar la funcionalidad en breve. Disculpa las molestias.", true);
            }
        }

        /// <summary>
        /// Metodo encargado de redireccionar a la page de la cuenta inscrita
        /// </summary>
        /// <param name="registrationTask">response del servicio</param>
        private async Task SuccessRegistration(Task<bool> registrationTask)
        {
            // A false result ends the method with no navigation and no message.
            if (await registrationTask)
            {
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();

                // Passes the filled registration to the registered account page, then shows the
                // success toast.
                await AppNavigationPage.NavigateOnFlowTransfers(AppNavigationPage.PageNavigateOnTransfers.SeeRegisteredAccount, AccountRegistration);
                AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("confirmation", "¡Cuenta inscrita exitosamente!\r\nGracias por usar nuestros servicios.", TypesMessage.Success);
            }
        }
    }
}
