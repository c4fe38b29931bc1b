/*
 * Collects a mobile phone top-up request from taps and text entry, checks it against provider
 * limits stored in the local SQLite data, and submits it through the wallet core with a one-time
 * token. Popup selections and the product and account callbacks all write into one shared
 * PhoneRecharge object, which the checks, the token request, the recharge call and the summary
 * page later read. The expected order is: choose a product and account, choose an operator (this
 * loads its amount list and OTP mode), choose an amount, then press the button. The button
 * validates, requests a token, and then either opens a keypad to confirm the token or recharges at
 * once.
 */
using BilleteraMovil.Helpers;
using BilleteraMovil.Helpers.Extension;
using BilleteraMovil.Helpers.Utilities.CoreWallet;
using BilleteraMovil.Models.Core;
using BilleteraMovil.Resources.Img;
using BilleteraMovil.Views._2_HomeNavigation.PageOptions.ValidaciónOTP;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
using Telnotor.Net.Mobile.Wallet.Core.Entities.System;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.AppMovil.CoreWallet.Controls.ValidaciónOTP;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Models.PopUp;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;

namespace BilleteraMovil.ViewModels._2_HomeNavigation
{
    /// <summary>
    /// View model for the phone recharge page; product and account selection come from the base
    /// class through ParamsSelectProduct, while operator, amount and phone number are handled here.
    /// </summary>
    public class VMPagePhoneRecharge : BaseProductViewModel
    {
        /// <summary>
        /// OTP mode of the selected operator: 1 makes the token go through the keypad page before
        /// recharging, and any other value recharges straight after the token is generated. It is
        /// set only when an operator is picked and its agreement row is found.
        /// </summary>
        private int isManualOTP;
        /// <summary>
        /// Text shown for the chosen operator; it is also reused in the validation and confirmation
        /// messages.
        /// </summary>
        private string _selectedMobileOperator;
        /// <summary>
        /// Text of the chosen amount as displayed, for example a currency string such as "$20.000";
        /// the numeric amount is parsed from it separately.
        /// </summary>
        private string _selectedValueRehcarge;
        /// <summary>
        /// Single request object shared by every step; its IDs, names, amount, phone number and
        /// token are filled in bit by bit and then sent as a whole.
        /// </summary>
        private readonly PhoneRecharge _phoneRechargeInformation;
        private string _phoneNumber;

        /// <summary>
        /// For Bindind
        /// </summary>
        private List<string> _listValuesRehcarge;
        #region Bindin Elements

        /// <summary>
        /// Numero a recargar
        /// </summary>
        public string PhoneNumber { get => _phoneNumber; set { _phoneNumber = value; OnPropertyChanged(nameof(PhoneNumber)); } }
        /// <summary>
        /// Operador Telefonico
        /// </summary>
        public string SelectedMobileOperator { get => _selectedMobileOperator; set { _selectedMobileOperator = value; OnPropertyChanged(nameof(SelectedMobileOperator)); } }

        /// <summary>
        /// Valor recarga
        /// </summary>
        public string SelectedValueRehcarge { get => _selectedValueRehcarge; set { _selectedValueRehcarge = value; OnPropertyChanged(nameof(SelectedValueRehcarge)); } }

        /// <summary>
        /// For the binding
        /// </summary>
        public List<string> ListValuesRehcarge { get => _listValuesRehcarge; set { _listValuesRehcarge = value; OnPropertyChanged(nameof(ListValuesRehcarge)); } }

        /// <summary>
        /// Opens the operator list popup.
        /// </summary>
        public ICommand TapGestureRecognizer_SelectedOperadorMovile { get; set; }

        /// <summary>
        /// RecognizerGesture Radio button 
        /// </summary>
        public ICommand TapGestureRecognizer_SelectedValueRehcarge { get; set; }

        /// <summary>
        /// Starts validation, token generation and the recharge.
        /// </summary>
        public Command Button_PhoneRecharge { get; set; }

        #endregion
        #region Init 
        public VMPagePhoneRecharge()
        {
            // Placeholder texts only; "$0" is never parsed, so AmountRecharge is set only by the
            // amount popup handler.
            SelectedMobileOperator = "Indica el operador";
            SelectedValueRehcarge = "$0";
            _phoneRechargeInformation = new PhoneRecharge();
            TapGestureRecognizer_SelectedOperadorMovile = new Command(
                async () => await ActionEvent_SelectedOperadorMovile());

            TapGestureRecognizer_SelectedValueRehcarge = new Command(
                async () => await ActionEvent_SelectedValueRecharge());

            Button_PhoneRecharge = new Command(
                async () => await ActionEvent_PhoneRecharge());

            // Callbacks the base class runs while the user picks a source product and account;
            // they copy the IDs and names into the request.
            ParamsSelectProduct = new ParamsSelectProduct()
            {
                ActionAfterCheckAccountsTypeByProductSelected = selectedAccount =>
                {
                    if (_phoneRechargeInformation is not null)
                    {
                        // ProductAccountId is converted to an int, so an account id that is not
                        // numeric throws here.
                        _phoneRechargeInformation.IdSelectedAccount = Convert.ToInt32(selectedAccount.ProductAccountId);
                        _phoneRechargeInformation.NameSelectedAccount = SelectedAccount;
                    }
                },
                ActionActionalSelectProduct = (product, selectedProduct) =>
                {
                    if (_phoneRechargeInformation is not null)
                    {
                        if (product is not null)
                        {
                            _phoneRechargeInformation.IdSelectedProduct = Convert.ToInt32(product.Id);
                        }

                        // Name of the product as shown in its selection popup.
                        _phoneRechargeInformation.NameSelectedProduct = selectedProduct.DescriptionElement;

                        // Choosing a product clears the account, so CheckMandatorySelectedProduct
                        // rejects the request until an account of the new product is picked.
                        _phoneRechargeInformation.IdSelectedAccount = 0;
                        _phoneRechargeInformation.NameSelectedAccount = string.Empty;
                    }
                },
                ActionActionalSelectAccount = (selectedAccount, selectedAccountpopup) =>
                {
                    // Same copy as the check callback above, run when the account is picked
                    // directly from its popup.
                    _phoneRechargeInformation.IdSelectedAccount = Convert.ToInt32(selectedAccount.ProductAccountId);
                    _phoneRechargeInformation.NameSelectedAccount = SelectedAccount;
                }
            };
        }
        #endregion
        #region Action Event
        /// <summary>
        /// Action for Tap Gesture, Selected mobile operator
        /// </summary>
        protected async Task ActionEvent_SelectedOperadorMovile()
        {
            try
            {
                // Service subtype chosen on an earlier screen and kept in the cache; it limits the
                // operators to those offering this service.
                int idServiceSubType = Helpers.Utilities.Cache.CachedData.ServiceSubTypeSelected;

                var servicesProviders = App.BDSQLite.SelectAllServicesProvidersByService(idServiceSubType);

                List<ItemIconDescription> listOperadorMovilSource = new List<ItemIconDescription>();
                // Each provider becomes one popup row with a shared icon; its Id is converted to
                // an int so the row can carry it back in IdElement.
                foreach (var item in servicesProviders)
                {
                    var itemDisplay = new ItemIconDescription()
                    {
                        ImgElement = ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_action_enroll_accounts.png", typeof(ImageResources).GetTypeInfo().Assembly),
                        IdElement = Convert.ToInt32(item.Id),
                        DescriptionElement = item.Name
                    };

                    listOperadorMovilSource.Add(itemDisplay);
                }

                // The popup calls PopUpDropList_EventHandlerSelectedOperadorMovile when the user
                // picks a row.
                await InvokePopUpListOperadorMovile(
                    listOperadorMovilSource,
                    PopUpDropList_EventHandlerSelectedOperadorMovile,
                    "Operador telefonía móvil");
            }
            catch (AppNotificationException exception)
            {
                // AppNotificationException already carries user-facing text, so it is traced as it
                // is; other exceptions are wrapped below with a context string and messages first.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await TraceException(exception);
                });
            }
            catch (Exception exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await TraceException(new AppNotificationException(exception.Message, exception, $"{nameof(VMPagePhoneRecharge)}() => {nameof(ActionEvent_SelectedOperadorMovile)}();", $"Han surgido fallas al intentar consultar los operadores móviles, por favor intenta nuevamente.", "Han surgido fallas al intentar consultar los operadores moviles"));
                });
            }
        }

        /// <summary>
        /// EventHandler selectec Operador movil
        /// </summary>
        /// <param name="sender">Objeto con las propiedades</param>
        /// <param name="e">Objeto con datos</param>
        private void PopUpDropList_EventHandlerSelectedOperadorMovile(object sender, EventArgs e)
        {
            try
            {
                // The sender is the PopUpDropList that raised the event; its ElementoSeleccionado
                // holds the row the user tapped.
                PopUpDropList senderPopUpDropList = (PopUpDropList)sender;
                ItemIconDescription selectElementPopUpInvoked = senderPopUpDropList.ElementoSeleccionado;

                SelectedMobileOperator = selectElementPopUpInvoked.DescriptionElement;
                // The operator ID stored here is the key for the agreement lookups below and in
                // CheckMandatoryAmountRechargeValid and MakePhoneRechargeWithToken.
                _phoneRechargeInformation.IdSelectedMobileOperator = selectElementPopUpInvoked.IdElement;
                _phoneRechargeInformation.NameServiceProvider = SelectedMobileOperator;

                // First agreement row for this operator, matched on the operator ID only; it
                // supplies the amount limits and the link to the OTP setting.
                var servicesSubTypesServicesProviders = App.BDSQLite.GetTableInfo<Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table.OwnerServiceServiceProviderAgreementAuthorizer>().Find(sstsp => sstsp.ServiceProviderAgreementAuthorizer == _phoneRechargeInformation.IdSelectedMobileOperator);
                // Without an agreement row, isManualOTP and the amount list keep their previous
                // values.
                if (servicesSubTypesServicesProviders is null)
                    return;

                // The link row stores the agreement key in a type that is compared through
                // ToString against the agreement's Id string.
                Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table.OwnerProductOwnerAccountTypeOwnerServiceServiceProviderAgreementAuthorizer productOwnerAccountTypeOwnerServiceServiceProviderAgreementAuthorizer = App.BDSQLite.GetTableInfo<Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table.OwnerProductOwnerAccountTypeOwnerServiceServiceProviderAgreementAuthorizer>().Find(x =>
                                               x.OwnerServiceServiceProviderAgreementAuthorizer.ToString() == servicesSubTypesServicesProviders.Id);

                if (productOwnerAccountTypeOwnerServiceServiceProviderAgreementAuthorizer is not null)
                {
                    // ManualOTP is converted to int; 1 makes SuccessGenerateToken open the keypad
                    // page.
                    isManualOTP = Convert.ToInt32(productOwnerAccountTypeOwnerServiceServiceProviderAgreementAuthorizer.ManualOTP);
                }
                else
                {
                    isManualOTP = 0;
                }

                // A zero minimum, maximum or multiple means no amount list can be built, so the
                // previous list is kept.
                if (servicesSubTypesServicesProviders.MinValue == 0.0 ||
                    servicesSubTypesServicesProviders.MaxValue == 0.0 ||
                    servicesSubTypesServicesProviders.Multiple == 0)
                    return;

                // Builds the allowed amounts by stepping from zero in steps of Multiple until
                // MaxValue is reached. For example, MaxValue 50000 and Multiple 10000 give 10000,
                // 20000, 30000, 40000 and 50000; the loop stops once the counter reaches 50000.
                double iterator = 0.0;
                // A new list is assigned before filling so the binding is notified once; the items
                // are then added to that same list.
                ListValuesRehcarge = new List<string>();
                while (iterator < servicesSubTypesServicesProviders.MaxValue.GetValueOrDefault())
                {
                    iterator += servicesSubTypesServicesProviders.Multiple.Value;
                    // "C0" formats as currency with no decimals in the current culture, and the
                    // amount handler later strips everything but digits from this text.
                    ListValuesRehcarge.Add(iterator.ToString("C0", CultureInfo.CurrentCulture));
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
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await TraceException(new AppNotificationException(exception.Message, exception, $"{nameof(VMPagePhoneRecharge)}() => {nameof(ActionEvent_SelectedOperadorMovile)}();", $"Han surgido fallas al intentar seleccionar los operadores móviles, por favor intenta nuevamente.", "Han surgido fallas al intentar seleccionar los operadores moviles"));
                });
            }
        }

        /// <summary>
        /// Action for Tap Gesture, Selected recharge value
        /// </summary>
        private async Task ActionEvent_SelectedValueRecharge()
        {
            // The list exists only after an operator with a usable agreement was picked, so in any
            // other case a warning asks for the operator first.
            if (ListValuesRehcarge?.Count > 0)
            {
                List<ItemIconDescription> listOperadorMovilSource = new List<ItemIconDescription>();
                foreach (var itemValuesRehcarge in ListValuesRehcarge)
                {
                    // Rows have no IdElement; the handler reads the amount back from
                    // DescriptionElement.
                    var itemDisplay = new ItemIconDescription()
                    {
                        ImgElement = ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_action_enroll_accounts.png", typeof(ImageResources).GetTypeInfo().Assembly),
                        DescriptionElement = itemValuesRehcarge
                    };

                    listOperadorMovilSource.Add(itemDisplay);
                }

                // Reuses the operator popup helper with the amount list and handler.
                await InvokePopUpListOperadorMovile(
                    listOperadorMovilSource,
                    PopUpDropList_EventHandlerSelectedValueRecharge,
                    "Valor de la recarga");
            }
            else
            {
                AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertencia", "Debes seleccionar el operador de telefonía móvil", TypesMessage.Toast);
            }
        }

        /// <summary>
        /// EventHandler selected recharge value
        /// </summary>
        /// <param name="sender">Objeto con las propiedades</param>
        /// <param name="e">Objeto con datos</param>
        private void PopUpDropList_EventHandlerSelectedValueRecharge(object sender, EventArgs e)
        {
            try
            {
                PopUpDropList senderPopUpDropList = (PopUpDropList)sender;
                ItemIconDescription selectElementPopUpInvoked = senderPopUpDropList.ElementoSeleccionado;

                // The displayed text is kept as it is, and the numeric amount is taken from its
                // digits.
                SelectedValueRehcarge = selectElementPopUpInvoked.DescriptionElement;
                // Removing every non-digit turns "$20.000" into "20000"; the regex gives up after
                // one second, and that exception lands in the catch below.
                var numericString = Regex.Replace(SelectedValueRehcarge.ToString(), @"\D", "", RegexOptions.None, TimeSpan.FromMilliseconds(1000));
                // If parsing fails, moneyValue is zero, which CheckMandatoryAmountRecharge then
                // rejects as a missing amount.
                decimal.TryParse(numericString, out decimal moneyValue);
                _phoneRechargeInformation.AmountRecharge = moneyValue;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Invoke the drop-down list popup
        /// </summary>
        protected async Task InvokePopUpListOperadorMovile(List<ItemIconDescription> listElementPopUp, EventHandler EventHandlerSelectedElement, string title)
        {
            // Builds the drop-down popup with the given rows and title and pushes it with an
            // animation; the caller's handler receives the chosen row.
            PopUpDropList popUpListDropDown = new PopUpDropList(listElementPopUp, title);

            ScaleAnimation scaleAnimation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Bottom,
                PositionOut = MoveAnimationOptions.Center,
                EasingIn = Easing.BounceIn,
                EasingOut = Easing.CubicOut
            };

            popUpListDropDown.Animation = scaleAnimation;
            // Tapping outside closes the popup without raising the selection event, so nothing
            // changes in that case.
            popUpListDropDown.CloseWhenBackgroundIsClicked = true;
            // A new popup is created on each call, so each handler is attached to its own popup
            // instance.
            popUpListDropDown.EventHandlerElementoSeleccionado += EventHandlerSelectedElement;

            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popUpListDropDown);
        }

        /// <summary>
        /// Action for Button Button_PhoneRecharge
        /// </summary>
        private async Task ActionEvent_PhoneRecharge()
        {
            try
            {
                // Each check shows its own toast, so nothing more is shown here when one fails.
                if (!CheckMandatoryFieldPhoneRecharge())
                {
                    return;
                }

                // The loading popup stays open until a later step closes it: the token failure
                // path, the OTP mismatch, the recharge result or its error handler.
                await UtilitiesCoreWalletExtension.CallControlLoadingPopUp("Cargando...");

                // The account ID is padded to at least two digits, so 5 becomes "05" while 12
                // stays "12".
                Task<string> responseTaskGenerateToken = UtilitiesCoreWallet.GenerateToken(_phoneRechargeInformation.IdSelectedAccount.ToString().PadLeft(2, '0'));

                // This catches a task that had already failed when it was returned; a task still
                // running is awaited in SuccessGenerateToken, and a failure there reaches the
                // catch blocks below.
                if (responseTaskGenerateToken.Status == TaskStatus.Faulted && responseTaskGenerateToken.Exception is not null)
                {
                    TaskErrorResponse.ShowErrorTaskResponse(responseTaskGenerateToken);
                    return;
                }

                await SuccessGenerateToken(responseTaskGenerateToken);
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
                AppNotificationException appNotificationException = new AppNotificationException(exception.Message, exception, $"{nameof(VMPagePhoneRecharge)}() => {nameof(ActionEvent_PhoneRecharge)}();", "Han surgido fallas al realizar la recarga, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.", $"Han surgido fallas al intentar recargar");

                // The general failure text is replaced with the service-outage message when the
                // exception text contains "One or more errors occurred", which is the usual
                // message of an AggregateException.
                AppNotificationExceptionExtension.SendExceptionWithConditionalContain(appNotificationException, "One or more errors occurred", "Nuestro servicio está experimentando un problema en este momento. Estamos trabajando en ello y esperamos restaurar la funcionalidad en breve. Disculpa las molestias.", false);
            }
        }


        /// <summary>
        /// Method to execute when token generation was successfull
        /// </summary>
        /// <param name="responseTaskGenerateToken">Response Task Generate Token</param>
        private async Task SuccessGenerateToken(Task<string> responseTaskGenerateToken)
        {
            // Awaiting the task yields the token, which is kept for the comparison on the keypad
            // page.
            _phoneRechargeInformation.TokenOTP = await responseTaskGenerateToken;
            // An empty or null token means the server gave no usable token, so the loading popup
            // is closed and a warning is shown.
            if (!string.IsNullOrEmpty(_phoneRechargeInformation.TokenOTP))
            {
                if (isManualOTP == 1)
                {
                    // Page navigation is done on the main thread; the keypad page raises
                    // EventHandler_OTPTokenEntered with the digits typed by the user.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        PageTecladoValidacionOTP pageTeclado = new PageTecladoValidacionOTP();

                        pageTeclado.EventHandler_OTPTokenEntered += async (s, e) =>
                        {
                            // The sender passed on is the keypad view, which
                            // PageTecladoValidacionOTP_EventHandler_OTPTokenEntered casts to read
                            // the entered token.
                            await PageTecladoValidacionOTP_EventHandler_OTPTokenEntered(s);
                        };
                        await Application.Current.MainPage.Navigation.PushAsync(pageTeclado);
                    });
                }
                else
                {
                    await MakePhoneRechargeWithToken();
                }
            }
            else
            {
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertencia", "Se han presentado problemas con el servidor al generar el token de validación. Inténtelo nuevamente en unos minutos.", TypesMessage.Toast);
            }
        }

        /// <summary>
        /// Method for check the unique mandatory fields
        /// </summary>
        /// <returns>A false if mandatory fields missing</returns>
        private bool CheckMandatoryFieldPhoneRecharge()
        {
            // Copies the bound phone number into the request before the checks run, since
            // CheckMandatoryMobileInfo reads and rewrites it there.
            _phoneRechargeInformation.PhoneNumber = PhoneNumber;

            // Checks run in a fixed order and stop at the first failure, so only one toast is
            // shown: product and account, then operator and phone, then amount.
            if (!CheckMandatorySelectedProduct())
            {
                return false;
            }

            if (!CheckMandatoryMobileInfo())
            {
                return false;
            }

            if (!CheckMandatoryAmountRecharge())
            {
                return false;
            }

            return true;
        }

        private bool CheckMandatoryAmountRecharge()
        {
            // A zero amount means no value was chosen or its text could not be parsed.
            if (_phoneRechargeInformation.AmountRecharge == decimal.Zero)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertecia", "Monto de la recarga requerido", TypesMessage.Toast);
                });
                return false;
            }
            if (!CheckMandatoryAmountRechargeValid())
            {
                return false;
            }
            return true;
        }

        private bool CheckMandatoryAmountRechargeValid()
        {
            // Looks up the same agreement row as the operator handler, but also matches the cached
            // service subtype.
            var idServiceSubType = Helpers.Utilities.Cache.CachedData.ServiceSubTypeSelected;
            var servicesSubTypesServicesProviders = App.BDSQLite.GetTableInfo<Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table.OwnerServiceServiceProviderAgreementAuthorizer>().Find(sstsp => sstsp.ServiceProviderAgreementAuthorizer == _phoneRechargeInformation.IdSelectedMobileOperator && sstsp.OwnerService == idServiceSubType);

            // Without a matching row there are no limits to enforce, so the amount is accepted.
            if (servicesSubTypesServicesProviders is null)
                return true;

            // Remainder against the allowed step; for example, 25000 with Multiple 10000 leaves
            // 5000, which is rejected.
            var moduleAmountRecharge = _phoneRechargeInformation.AmountRecharge % servicesSubTypesServicesProviders.Multiple;

            if (moduleAmountRecharge != 0 ||
                _phoneRechargeInformation.AmountRecharge < (decimal)servicesSubTypesServicesProviders.MinValue ||
                _phoneRechargeInformation.AmountRecharge > (decimal)servicesSubTypesServicesProviders.MaxValue)
            {
                // The limits are formatted the same way as the amount list so the message reads
                // like the popup values.
                var valueMin = servicesSubTypesServicesProviders.MinValue?.ToString("C0", CultureInfo.CurrentCulture);
                var valueMax = servicesSubTypesServicesProviders.MaxValue?.ToString("C0", CultureInfo.CurrentCulture);
                var valueMul = servicesSubTypesServicesProviders.Multiple?.ToString("C0", CultureInfo.CurrentCulture);

                Device.BeginInvokeOnMainThread(() =>
                {
                    AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertecia", $"Tarifa no permitida. Recuerda, podrás recargar tu linea {SelectedMobileOperator} con mínimo {valueMin}, máximo {valueMax} y valores múltiples de {valueMul}", TypesMessage.Toast);
                });

                return false;
            }

            return true;
        }

        private bool CheckMandatorySelectedProduct()
        {
            // Zero IDs mean the base-class selection callbacks have not filled them, or a product
            // change has just cleared the account.
            if (_phoneRechargeInformation.IdSelectedProduct == 0)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertecia", $"Es necesario seleccionar el producto origen", TypesMessage.Toast);
                });
                return false;
            }

            if (_phoneRechargeInformation.IdSelectedAccount == 0)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertecia", $"Es necesario seleccionar una cuenta origen", TypesMessage.Toast);
                });
                return false;
            }

            return true;
        }

        private bool CheckMandatoryMobileInfo()
        {
            // Zero means no operator was picked from the popup.
            if (Convert.ToInt32(_phoneRechargeInformation.IdSelectedMobileOperator) == 0)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertecia", $"Es necesario seleccionar el operador telefónico", TypesMessage.Toast);
                });
                return false;
            }

            if (string.IsNullOrEmpty(_phoneRechargeInformation.PhoneNumber))
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertecia", $"Número de teléfono requerido", TypesMessage.Toast);
                });
                return false;
            }

            // Strips the formatting characters brackets, spaces and hyphens and stores the result
            // back in the request, so the recharge call and the confirmation message both use the
            // bare digits.
            string numPhone = _phoneRechargeInformation.PhoneNumber;
            numPhone = numPhone.Replace("(", "");
            numPhone = numPhone.Replace(")", "");
            numPhone = numPhone.Replace(" ", "");
            numPhone = numPhone.Replace("-", "");
            _phoneRechargeInformation.PhoneNumber = numPhone;
            // Only a minimum length is enforced: "(300) 123-4567" becomes "3001234567", ten
            // characters, and passes; other characters such as a plus sign stay in the string.
            if (_phoneRechargeInformation.PhoneNumber.Length < 10)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertecia", $"Número de teléfono no valido", TypesMessage.Toast);
                });
                return false;
            }

            return true;
        }

        /// <summary>
        /// Event generado cuando se ingresa el OTPToken
        /// </summary> 
        private async Task PageTecladoValidacionOTP_EventHandler_OTPTokenEntered(object sender)
        {
            // The sender is the keypad view, not the page, and OTPTokenEntered holds the code the
            // user typed.
            string tokeOTPEntered = ((ViewTecladoValidacionOTP)sender).OTPTokenEntered;

            // On a mismatch the keypad page stays open, so the user can type the code again
            // against the same token.
            if (!_phoneRechargeInformation.TokenOTP.Equals(tokeOTPEntered))
            {
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertencia", "El Token de verificación ingresado no coincide con el token enviado.", TypesMessage.Toast);
            }
            else
            {
                await MakePhoneRechargeWithToken();
            }
        }

        /// <summary>
        /// Method for Make PhoneRecharges
        /// </summary>
        private async Task MakePhoneRechargeWithToken()
        {
            try
            {
                // Resolves the operator ID to the Id string of the matching ServiceProvider row;
                // if there is no table or no row, null is stored.
                _phoneRechargeInformation.ServiceProvider = App.BDSQLite.GetTableInfo<Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table.ServiceProvider>()?.Find(sp => sp.Id == _phoneRechargeInformation.IdSelectedMobileOperator.ToString())?.Id;
                Task<bool> responseTaskMakePhoneRecharge = UtilitiesCoreWallet.MakePhoneRechargeWithToken(_phoneRechargeInformation);

                // As with the token, a task that has already failed is shown at once on the main
                // thread instead of being awaited.
                if (responseTaskMakePhoneRecharge.Status == TaskStatus.Faulted && responseTaskMakePhoneRecharge.Exception is not null)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ShowErrorMakePhoneRechargeWithToken(responseTaskMakePhoneRecharge);
                    });
                    return;
                }

                // Only a true result closes the loading popup and navigates; the summary page
                // receives the same request object.
                if (await responseTaskMakePhoneRecharge)
                {
                    AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        AppNavigationPage.NavigateOnFlowRechanges(AppNavigationPage.PageNavigateOnRecharge.SummaryPhoneRecharge, _phoneRechargeInformation);

                        // The confirmation repeats the cleaned phone number and the amount
                        // formatted with no decimals.
                        AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("confirmation", $"¡Tu línea {SelectedMobileOperator} fue recargada exitosamente!\r\nNúmero de teléfono: {_phoneRechargeInformation.PhoneNumber}. \r\nMonto: {_phoneRechargeInformation.AmountRecharge.ToString("C0", CultureInfo.CurrentCulture)}. \r\nGracias por usar nuestros servicios.", TypesMessage.Popup);
                    });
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
                AppNotificationException appNotificationException = new AppNotificationException(exception.Message, exception, $"{nameof(VMPagePhoneRecharge)}() => {nameof(MakePhoneRechargeWithToken)}();", "Han surgido fallas al realizar la recarga, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.", $"Han surgido fallas al intentar recargar");

                // Same outage message substitution as in ActionEvent_PhoneRecharge, here with the
                // final argument set to true.
                AppNotificationExceptionExtension.SendExceptionWithConditionalContain(appNotificationException, "One or more errors occurred", "Nuestro servicio está experimentando un problema en este momento. Estamos trabajando en ello y esperamos restaurar la funcionalidad en breve. Disculpa las molestias.", true);
            }
        }

        /// <summary>
        /// Method for Show Error MakePhoneRecharge With Token
        /// </summary>
        /// <param name="responseTaskMakePhoneRecharge">Resultado de la ejecución de ExecuteTransaction</param>
        private void ShowErrorMakePhoneRechargeWithToken(Task<bool> responseTaskMakePhoneRecharge)
        {
            // Closes the loading popup and pops the top page, which is the keypad page when it was
            // pushed, before the error from the failed task is shown.
            AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
            Application.Current.MainPage.Navigation.PopAsync();

            Device.BeginInvokeOnMainThread(() =>
            {
                // The error display runs in a further main-thread callback, after the close and
                // pop calls have been started.
                TaskErrorResponse.ManageErroResponseTask(responseTaskMakePhoneRecharge);
            });
        }
        #endregion
    }
}
