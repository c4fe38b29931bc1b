/*
 * Drives an in-app web login against an OpenID Connect provider using the implicit flow, then
 * carries the returned token into the wallet's own user validation. On construction the view model
 * queues InitApplication on the main thread. That step reads the authorize, logout and redirect
 * URLs from the local SQLite OwnerUrl table and exposes a web view through CustomView, first
 * routing through the provider's logout page when preferences still flag an active session.
 * Navigations of that web view are inspected until the redirect URL arrives carrying an access
 * token. The token is then passed through authentication, table synchronization and either
 * identity validation or the home shell. Failures are wrapped into AppNotificationException and
 * shown through TraceException with TryAgain, which rebuilds the login page.
 */
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Models.DataServices;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess.Interface;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table;
using View = Xamarin.Forms.View;
using Device = Xamarin.Forms.Device;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
using Telnotor.Net.Mobile.Wallet.Core.Utilities.Task;
using BilleteraMovil.Helpers.DependencyServices;
using BilleteraMovil.Helpers.Utilities.CoreWallet;
using BilleteraMovil.Helpers.Extension;
using BilleteraMovil.Models.Core.User;
using BilleteraMovil.Models.Services;
using BilleteraMovil.Views._1_Login.DataCredito;
using BilleteraMovil.Views._1_Login.ModuloSeguridadSolvitor;
using BilleteraMovil.Views.Home;
using Plugin.DeviceInfo;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Telnotor.Net.Mobile.Wallet.Core.Utilities.Task.TaskAppSessionManager;
using static Telnotor.Net.Mobile.Wallet.Core.Utilities.Task.TaskDialogAlerts;
using static BilleteraMovil.Helpers.Utilities.CoreWallet.UtilitiesCoreWallet;
using static BilleteraMovil.Helpers.Utilities.UtilitiesCachedData;
using static BilleteraMovil.App;
using Exception = System.Exception;
using TaskNewtonsoft = Telnotor.AppMovil.CoreWallet.Helpers.Globalization.TaskNewtonsoft;
using static BilleteraMovil.Helpers.Extension.UtilitiesCoreWalletExtension;

namespace BilleteraMovil.ViewModels._1_Login.ModuloSeguridadSolvitor
{
    public class WebViewLoginViewModel: BaseViewModel
    {
        #region PROPIEDADES ADICIONALES

        public bool isTimeOut { get; set; }

        /// <summary>
        /// Set when the logout page is shown and cleared only when navigation reaches a URL
        /// containing index.html?serviceProviderName=. While it is set, a token arriving at the
        /// redirect URL is reported as an error instead of being used for login.
        /// </summary>
        private bool IsPassedLogout;

        #endregion

        #region PROPIEDADES

        private string _authorizeURL { get; set; }

        private string _clientID { get; set; }

        private string _nonce { get; set; }



        public View _customView { get; set; }

        /// <summary>
        /// The setter raises change notification so a bound view can swap in the new web view.
        /// ExecuteLoginWebView and LoadPageLogout replace the whole view rather than changing the
        /// source of the existing one.
        /// </summary>
        public View CustomView
        {
            get { return _customView; }
            set
            {
                _customView = value;
                this.OnPropertyChanged("CustomView");
            }
        }

        public string LoginURL { get; set; }

        public ICommand MyBackPressCommand { get; set; }

        public bool ActiveLogoutRequest { get; set; }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// InitApplication is queued on the main thread, not awaited, so the constructor returns
        /// before the URLs are loaded and CustomView stays null until then.
        /// </summary>
        public WebViewLoginViewModel()
        {
            this.MyBackPressCommand = new Command(async () => await BackPressCommandExecute());

            Device.BeginInvokeOnMainThread(async () => await InitApplication());
        }

        #endregion

        #region MÉTODOS

        /// <summary>
        /// Asks for camera permission only when it is not already granted. The result of the
        /// request is not inspected, so a denial does not stop the login.
        /// </summary>
        private async Task InitPermissionsGeneral()
        {
            var statusCamera =
                await Permissions.CheckStatusAsync<Permissions.Camera>();

            if (statusCamera != PermissionStatus.Granted)
            {
                await Permissions.RequestAsync<Permissions.Camera>();
            }
        }

        /// <summary>
        /// Order matters: SetUrl must fill the URLs and nonce before LoadLoginPage builds any web
        /// view. When SetUrl returns false it has already shown its error, so no page is built.
        /// </summary>
        private async Task InitApplication()
        {
            await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();

            var configurationStatus = await SetUrl();

            if (!configurationStatus) return;

            await CallControlLoadingPopUp("Preparando interfaz de usuario ...");

            await LoadLoginPage();

            await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
        }

        /// <summary>
        /// Returns true only when the table has rows and all three URLs are non-empty. The checks
        /// run authorize, then logout, then redirect, and only the first missing one is named in
        /// the message. Every exception, including the ones thrown here, is caught, shown with
        /// TryAgain as the retry action, and turned into false. A new nonce is created on each
        /// successful call.
        /// </summary>
        private async Task<bool> SetUrl()
        {
            try
            {
                var dataUrl = App.BDSQLite.GetTableInfo<OwnerUrl>();
                if (dataUrl?.Count > 0)
                {
                    SetDataUrls(dataUrl);

                    var textException = "No se encontró ninguna descripción en BD, para configurar la URL ";

                    if (string.IsNullOrEmpty(_authorizeURL)) textException += "Autorización";
                    else if (string.IsNullOrEmpty(App.LogOutURL)) textException += "Cierre de Sesión";
                    else if (string.IsNullOrEmpty(App.RedirectURL)) textException += "Redireccionamiento";
                    else
                    {
                        _nonce = CreateNonce();
                        _clientID = "YOUR_CLIENT_ID";

                        // An empty message marks success; the check below throws only when a label
                        // was appended.
                        textException = string.Empty;
                    }

                    if (!string.IsNullOrEmpty(textException))
                        throw new AppNotificationException(textException);

                    return true;
                }
                else
                    throw new AppNotificationException(
                        "No se encontraron registros en la tabla, OwnerUrl, de la BD SQLite");
            }
            catch (Exception exception)
            {
                // The loading popup is closed before the error dialog is queued so the two do not
                // overlap.
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();

                var AppException = new AppNotificationException(exception.Message, exception) {
                    Source = "WebViewLoginViewModel() => SetUrl()",
                    DatabaseMessage =
                        "Estimado usuario, nuestro autorizador presenta problemas de disponibilidad al intentar cargar la configuración de interfaz de usuario",
                    Observations = "No fue posible continuar con las subrutinas en la función SetUrl"
                };

                Device.BeginInvokeOnMainThread(async () =>
                    await TraceException(AppException, true, TryAgain, true, null));

                return false;
            }
        }

        /// <summary>
        /// Draws 16 bytes from the cryptographic generator and renders them as 32 lowercase hex
        /// characters. For example, bytes 0A FF become "0A-FF" from BitConverter and "0aff" after
        /// the dashes are removed and the text is lowered.
        /// </summary>
        private static string CreateNonce()
        {
            var bytes = new byte[16];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            return BitConverter.ToString(bytes).Replace("-", string.Empty).ToLowerInvariant();
        }

        /// <summary>
        /// Picks rows by exact Name, and Find returns the first match, so any duplicates are
        /// ignored. A missing row or an empty Url yields an empty string, which SetUrl then
        /// rejects. The logout and redirect URLs are stored on App; the authorize URL stays in this
        /// instance.
        /// </summary>
        private void SetDataUrls(List<OwnerUrl> dataUrl)
        {
            var dataFromAuth = dataUrl.Find(x => x.Name == "Login Solvitor");
            var redirectUrl = dataUrl.Find(x => x.Name == "Redirect Solvitor");
            var dataFromLOGOUT_IDS = dataUrl.Find(x => x.Name == "Cierre sesión Solvitor");

            _authorizeURL = !string.IsNullOrEmpty(dataFromAuth?.Url) ? dataFromAuth.Url : string.Empty;

            App.LogOutURL = !string.IsNullOrEmpty(dataFromLOGOUT_IDS?.Url) ? dataFromLOGOUT_IDS.Url : string.Empty;

            App.RedirectURL = !string.IsNullOrEmpty(redirectUrl?.Url) ? redirectUrl.Url : string.Empty;
        }

        private async Task LoadLoginPage()
        {
            // Cookies are cleared before any page loads so the web view starts without an earlier
            // browser session.
            DependencyService.Get<IDevice>().ClearCookiesWebView();

            // ValidateUserInWallet sets ActiveSession to true as soon as it receives a token. If
            // the flag is still true here, the logout page is loaded first and the login page
            // follows from its redirect.
            if (Preferences.Get("ActiveSession", false))
            {
                LoadPageLogout();
            }
            else
            {
                ExecuteLoginWebView();
            }

            await InitPermissionsGeneral();
        }

        private void ExecuteLoginWebView()
        {
            var webView = new CustomWebViewSolvitor()
            {
                Source = GetURL_CIAM_OIDC(),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Every navigation of the login page is passed to NotifyURLRedirectCommandExecute,
            // which may cancel it.
            webView.Navigating += async (s, e) => await NotifyURLRedirectCommandExecute(e);

            CustomView = webView;
        }

        /// <summary>
        /// The switch to the login page happens only when the navigated URL equals RedirectURL
        /// exactly. The handler cancels that navigation and replaces CustomView with a new login
        /// web view. ActiveSession is reset to false as soon as this page is built, before the
        /// logout completes.
        /// </summary>
        private void LoadPageLogout()
        {
            IsPassedLogout = true;
            var webView = new CustomWebViewSolvitor()
            {
                Source = $"{App.LogOutURL}?post_logout_redirect_uri={App.RedirectURL}",
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            webView.Navigating += (s, e) =>
            {
                if (e.Url == App.RedirectURL)
                {
                    e.Cancel = true;
                    ExecuteLoginWebView();
                }
            };

            CustomView = webView;

            Preferences.Set("ActiveSession", false);
        }

        /// <summary>
        /// Builds an implicit-flow authorization request: response_type=token asks for the token in
        /// the redirect fragment. The enum is interpolated by name, so response_mode becomes
        /// "query". With authorize URL A and redirect R the result is
        /// A?client_id=…&amp;redirect_uri=R&amp;scope=openid&amp;response_type=token&amp;response_mode=query&amp;nonce=&lt;32
        /// hex&gt;. Values are inserted without URL encoding.
        /// </summary>
        private string GetURL_CIAM_OIDC()
        {
            return $"{_authorizeURL}?" +
                $"client_id={_clientID}&" +
                $"redirect_uri={App.RedirectURL}&" +
                $"scope=openid&" +
                $"response_type=token" +
                $"&response_mode={ResponseModeOidc.query}" +
                $"&nonce={_nonce}";
        }

        /// <summary>
        /// Handles each navigation of the login web view. Empty URLs and the logout URL are
        /// cancelled outright. A URL carrying an access token is accepted only when it contains the
        /// redirect URL followed by #access_token=. Any exception cancels the navigation, closes
        /// the loading popup and shows the error with TryAgain.
        /// </summary>
        private async Task NotifyURLRedirectCommandExecute(WebNavigatingEventArgs e)
        {
            var renderURL = e.Url;

            if (string.IsNullOrEmpty(renderURL)
                || renderURL == App.LogOutURL)
            {
                e.Cancel = true;
                return;
            }

            try
            {
                // With redirect R, "R#access_token=…" passes this check, while the same fragment
                // after any other address throws.
                if (renderURL.Contains("#access_token=")
                    && !renderURL.Contains($"{App.RedirectURL}#access_token="))
                    throw new AppNotificationException("Token retornado, pero la URL de redirección no coincide con la configurada")
                    {
                        Source = "WebViewLoginViewModel() => NotifyURLRedirectCommandExecute();",
                        DatabaseMessage = "¡Error! Existen problemas con el autenticador de solvitor",
                        Observations = "Algo salió mal al controlar el redireccionamiento del modelo CIAM. Ultima URL interceptada: " + renderURL
                    };

                if (!string.IsNullOrEmpty(App.RedirectURL)
                    && renderURL.Contains($"{App.RedirectURL}#access_token="))
                {
                    // Until the index.html?serviceProviderName= page has been seen after a logout,
                    // a token reaching the redirect URL is reported as a logout failure rather
                    // than used.
                    if (IsPassedLogout)
                    {
                        throw new AppNotificationException()
                        {
                            Source = "WebViewLoginViewModel() => NotifyURLRedirectCommandExecute();",
                            DatabaseMessage = "¡Error! Existen problemas para cerrar sesion intentalo de nuevo mas tarde",
                            Observations = "Algo salió mal al controlar el redireccionamiento del modelo CIAM. Ultima URL interceptada: " + renderURL
                        };
                    }
                    await CallControlLoadingPopUp("Validando datos de usuario...");
                    // Removing "R#" leaves the fragment, so "R#access_token=abc&token_type=Bearer"
                    // becomes "access_token=abc&token_type=Bearer".
                    var accessToken = renderURL.Replace($"{App.RedirectURL}#", string.Empty);

                    await NotifycAuthenticationTokenCommandExecute(accessToken);
                }
                else if (renderURL.Contains($"index.html?serviceProviderName="))
                {
                    IsPassedLogout = false;
                }
            }
            catch (AppNotificationException appNotification)
            {
                {
                    e.Cancel = true;
                    await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();

                    Device.BeginInvokeOnMainThread(async () =>
                        await TraceException(appNotification, true, TryAgain, true, null));
                }
            }
            catch (Exception exception)
            {
                {
                    e.Cancel = true;
                    await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();

                    var AppException = new AppNotificationException(exception.Message, exception)
                    {
                        Source = "WebViewLoginViewModel() => NotifyURLRedirectCommandExecute();",
                        DatabaseMessage = "¡Error! Existen problemas validando la informacion ingresada",
                        Observations = "Algo salió mal al controlar el redireccionamiento del modelo CIAM. Ultima URL interceptada: " + renderURL
                    };

                    Device.BeginInvokeOnMainThread(async () =>
                        await TraceException(AppException, true, TryAgain, true, null));
                }
            }
        }

        /// <summary>
        /// Takes the text after the last "access_token=" (13 characters, hence the +13), so
        /// "access_token=abc&amp;x=1" yields "abc&amp;x=1"; any parameters after the token travel
        /// with it. Empty input does nothing, and anything that escapes ValidateUserInWallet is
        /// reported here.
        /// </summary>
        private async Task NotifycAuthenticationTokenCommandExecute(string tokenSolvitor)
        {
            try
            {
                if (!string.IsNullOrEmpty(tokenSolvitor))
                {
                    await ValidateUserInWallet(
                        tokenSolvitor.Substring(tokenSolvitor.LastIndexOf("access_token=") + 13));
                }
            }
            catch (Exception exception)
            {
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();

                var AppException = new AppNotificationException(exception.Message, exception)
                {
                    Source = "WebViewLoginViewModel() => NotifycAuthenticationTokenCommandExecute();",
                    DatabaseMessage = "¡Error! Existen problemas procesando la informacion ingresada",
                    Observations = "Error de autenticación. Existe una falla al intentar procesar el token interceptado del modelo CIAM:" +
                                   tokenSolvitor
                };

                Device.BeginInvokeOnMainThread(async () =>
                    await TraceException(AppException, true, TryAgain, true, null));
            }
        }

        private async Task ValidateUserInWallet(string tokenCiamAuthentication)
        {
            try
            {
                // ActiveSession is set before authenticating, so if the app stops at any later
                // point, the next start goes through the logout page first.
                Preferences.Set("ActiveSession", true);
                var userDevice = App.UserDevice;

                var authenticationCredentials = new UserAuthenticationCredentials()
                {
                    Device = userDevice
                };

                // On non-Android platforms id stays the empty string, not null, so the ??
                // fallbacks below do not apply and NewDeviceId becomes empty. On Android they
                // apply only if UniqueIdentifier returns null.
                string id = string.Empty;

                if (Device.RuntimePlatform == "Android")
                {
                    id = await UniqueIdentifier();
                }

                // The credentials' Device is the same object as userDevice, so both of these
                // assignments write the same property.
                authenticationCredentials.Device.NewDeviceId = id ?? authenticationCredentials.Device.NewDeviceId;
                userDevice.NewDeviceId = id ?? userDevice.NewDeviceId;

                var userProfileResult =
                    await AuthenticateUserV2(authenticationCredentials, tokenCiamAuthentication);

                if (userProfileResult != null)
                {
                    // GetUserData(ref) replaces the acronym held in DocumentType with the local
                    // id. A false result means the acronym has no local document type and leads to
                    // the exception below.
                    if (GetUserData(ref userProfileResult))
                    {
                        SaveAuthenticatedUserProfile(userProfileResult);
                        // This lookup uses the acronym GetUserData just copied from the local
                        // type, so it finds the same record.
                        SaveUserAccount(new UserAccountData { DocumentNumber = userProfileResult.DocumentNumber, DocumentType = ToDocumentTypeWallet(userProfileResult.AcronymDocumentType).Name });

                        userDevice.DocumentNumber = userProfileResult.DocumentNumber;
                        userDevice.DocumentType = userProfileResult.OwnersDocumentsTypes;
                        await RegisterUser(userDevice);

                        // Owner tables sync first, and user tables sync only if that succeeded. If
                        // either returns false the method ends without navigating, because
                        // SynchronizationTables has already shown its error.
                        var isSynchronizedOwnerTables = await SynchronizationTables();

                        if (isSynchronizedOwnerTables)
                            isSynchronizedOwnerTables = await SynchronizationTables(true);

                        if (isSynchronizedOwnerTables)
                        {
                            await NextStepValidateUserInWallet(userProfileResult);
                            return;
                        }
                    }
                    else
                        throw new AppNotificationException("El tipo de documento no se encuentra registrado en la BD.",
                                                           "WebViewLoginViewModel() => ValidateUserInWallet();",
                                                           "¡Error! Han surgido fallas al intentar autenticar al usuario",
                                                           "Han surgido fallas al intentar autenticar al usuario con la BD Telnotor");
                }
                else
                    throw new AppNotificationException(
                        "Respuesta del servicio de autenticación es vacia o nula.",
                        "WebViewLoginViewModel() => ValidateUserInWallet();",
                        "¡Error! Han surgido fallas al intentar autenticar al usuario",
                        "Han surgido fallas al intentar autenticar al usuario con la BD Telnotor");
            }
            catch (AppNotificationException appNotification)
            {
                // Exceptions from NextStepValidateUserInWallet, including the enrolment and
                // attempt-limit errors, also land here and are shown exactly as thrown.
                Device.BeginInvokeOnMainThread(async () =>
                    await TraceException(appNotification, true, TryAgain, true, null));
            }
            catch (Exception ex)
            {
                {
                    var AppException = new AppNotificationException(ex.Message, ex,
                                                                    "WebViewLoginViewModel() => ValidateUserInWallet();",
                                                                    "¡Error! Han surgido fallas al intentar autenticar al usuario",
                                                                    "Han surgido fallas al intentar autenticar al usuario con la BD Telnotor");

                    Device.BeginInvokeOnMainThread(async () =>
                        await TraceException(AppException, true, TryAgain, true, null));
                }
            }
        }

        /// <summary>
        /// Enrolled users get PageShell as the root page. Other users are sent to
        /// StepProgressBarAutenticationPage only when SupportDataCredito is set and
        /// IdentityValidationAttempts returns true; otherwise an exception ends the flow before any
        /// session starts. The session timer is therefore started only on the two navigating paths.
        /// </summary>
        private async Task NextStepValidateUserInWallet(UserProfile userProfileCIAM)
        {
            if (!await TaskTypeEnrolledUser())
            {
                if (!userProfileCIAM.SupportDataCredito)
                {
                    throw new AppNotificationException(
                        "Algunos datos no son correctos. Si no logras validar correctamente " +
                        "tus datos o tu documento es permiso por protección temporal, " +
                        "dirígete a las sedes: Sede Norte, Sede Centro y/o Sede Sur.",
                        "WebViewLoginViewModel() => ValidateUserInWallet();",
                        "Algunos datos no son correctos. Si no logras validar correctamente " +
                        "tus datos o tu documento es permiso por protección temporal, " +
                        "dirígete a las sedes: Sede Norte, Sede Centro y/o Sede Sur.",
                        string.Empty);
                }

                if (await IdentityValidationAttempts())
                {
                    await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                    await Application.Current.MainPage.Navigation.PushAsync(new StepProgressBarAutenticationPage());
                }
                else
                {
                    throw new AppNotificationException("Intentos permitidos superado")
                    {
                        Source = "WebViewLoginViewModel() => ValidateUserInWallet();",
                        DatabaseMessage =
                            "Validación no exitosa, superaste los intentos permitidos. Inténtalo en 24 hrs. o acércate a las sedes Solvitor: Sede Norte, Sede Centro y/o Sede Sur"
                    };
                }
            }
            else
            {
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                Application.Current.MainPage = new PageShell();
            }

            // The expiry callback ends the session and reports the idle limit in minutes. For
            // example, 300000 ms gives 300000 / 60000 = 5.
            TaskAppSessionManager.Instance.StartSession(async sessionTimeInMilliseconds =>
            {
                App.EndSesionSolvitor();

                var minutes = Convert.ToDouble(sessionTimeInMilliseconds) / 60000;

                await AlertSimple("Advertencia",
                    $"Tu sesión ha caducado (tiempo de inactividad máximo {minutes}\u202Fmin)). Vuelve a iniciar sesión.",
                    "Entendido");
            }, SessionTimeInMilliseconds);
        }

        /// <summary>
        /// false (the default) syncs owner tables and true syncs user tables, passing false to
        /// ManageSynchronizationUserTables. Errors are reported through TraceException and turned
        /// into false, so callers only need to check the result.
        /// </summary>
        public async Task<bool> SynchronizationTables(bool isTablesUsers = false)
        {
            try
            {
                if (!isTablesUsers)
                {
                    return await ManageSynchronizationOwnerTables();
                }
                else
                {
                    return await ManageSynchronizationUserTables(false);
                }
            }

            catch (AppNotificationException appNotification)
            {
                Device.BeginInvokeOnMainThread(async () =>
                    await TraceException(appNotification, true, TryAgain, true, null));
                return false;
            }
            catch (System.Exception exception)
            {
                {
                    await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();

                    var AppException = new AppNotificationException(exception.Message, exception)
                    {
                        Source = "App() => WebViewLoginViewModel.SynchronizationTables()",
                        DatabaseMessage = "¡Error! No fue posible sincronizar los datos del servidor. Inténtalo nuevamente.",
                        Observations = "No fue posible continuar con las subrutinas en la función SynchronizationTables"
                    };

                    Device.BeginInvokeOnMainThread(async () =>
                        await TraceException(AppException, true, TryAgain, true, null));
                }
                return false;
            }
        }

        /// <summary>
        /// Asks for confirmation on back press: confirming kills the process outright, while
        /// declining calls App.EndSesionManualApp.
        /// </summary>
        private async Task BackPressCommandExecute()
        {
            var result = await AlertConfirm(title: "Confirmación",
                                            message: "¿Desea cerrar la aplicación?",
                                            buttonConfirmText: "Si",
                                            buttonCancelText: "No");
            if (result)
            {
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            else
            {
                App.EndSesionManualApp();
            }
        }

        #endregion

        #region UTILIDADES

        /// <summary>
        /// Expects a '&amp;'-separated parameter string with at least four parts; fewer parts throw
        /// an index error. The first part holds the access token, and the fourth holds a JWT whose
        /// payload is decoded and deserialized into UserDataSolvitor. Each value is taken as the
        /// text between the first and second '=' of its part.
        /// </summary>
        public UserProfile GetUserData(string authenticationToken)
        {
            var dataToken = authenticationToken.Split('&');

            var accessToken = dataToken[0].Contains("=") ? dataToken[0].Split('=')[1] : string.Empty;

            var dataUser = TaskNewtonsoft.DeserializarObjeto<UserDataSolvitor>(TasksToken.DecodeJWTToken(dataToken[3].Contains("=") ? dataToken[3].Split('=')[1] : string.Empty));

            UserProfile userProfile = new UserProfile();

            // Reads the Document claim as ';'-separated key=value parts. The type code is the text
            // between the first and second '-' of the first value, and the number is the second
            // value, so "a=b-CC;c=123" gives code "CC" and number "123". Without the claim, only
            // the names and the token are filled.
            var data = dataUser.Document?.Split(";");

            if(data != null)
            {
                var codeType = data[0].Split('=')[1].Split('-')[1];
                var documentNumber = data[1].Split('=')[1];

                var documentType = ToDocumentTypeWallet(codeType);

                userProfile.DocumentNumber = documentNumber;

                // When the code has no local document type, DocumentNumber is still set but the
                // type fields stay empty.
                if (documentType != null)
                {
                    userProfile.OwnersDocumentsTypes = documentType.OwnersDocumentsTypesId.ToString();
                    userProfile.AcronymDocumentType = documentType.Acronym;
                    userProfile.DocumentType = documentType.Id.ToString();
                }
            }

            userProfile.FirstName = dataUser.FirstName;
            userProfile.LastName = dataUser.PaternalSurname;
            userProfile.Token = accessToken;

            return userProfile;
        }

        /// <summary>
        /// Treats the incoming DocumentType as an acronym. On a match, it and the two related
        /// fields are overwritten from the local table; otherwise the profile is left unchanged and
        /// false is returned.
        /// </summary>
        private bool GetUserData(ref UserProfile userProfileResult)
        {
            var userType = ToDocumentTypeWallet(userProfileResult.DocumentType);

            if (userType is null)
                return false;

            userProfileResult.DocumentType = userType.Id.ToString();
            userProfileResult.OwnersDocumentsTypes = userType.OwnersDocumentsTypesId.ToString();
            userProfileResult.AcronymDocumentType = userType.Acronym;

            return true;
        }

        /// <summary>
        /// Missing strings become "" so these text fields are not left null. On iOS the identifier
        /// comes from the IDevice dependency service; on other platforms it comes from the plugin's
        /// Id.
        /// </summary>
        public static UserDevice GetUserDevice() {
            var deviceInfo = CrossDeviceInfo.Current;

            var userDevice = new UserDevice {
                Manufacturer = !string.IsNullOrEmpty(deviceInfo.Manufacturer) ? deviceInfo.Manufacturer : "",
                Name = !string.IsNullOrEmpty(deviceInfo.DeviceName) ? deviceInfo.DeviceName : "",
                Model = !string.IsNullOrEmpty(deviceInfo.Model) ? deviceInfo.Model : "",
                DeviceType = deviceInfo.IsDevice ? "Physical" : "Virtual",
                OSVersion = !string.IsNullOrEmpty(deviceInfo.Version) ? deviceInfo.Version : "",
                Platform = !string.IsNullOrEmpty(deviceInfo.Platform.ToString()) ? deviceInfo.Platform.ToString() : "",
                LastDateUpdated = DateTime.Now,
                Device = "device"
            };

            if(Device.RuntimePlatform == "iOS")
            {
                var identifier = DependencyService.Get<IDevice>().GetIdentifier();
                userDevice.DeviceId = identifier;
            }
            else
            {
                userDevice.DeviceId = deviceInfo.Id;
            }

            return userDevice;
        }

        /// <summary>
        /// Matches on Acronym exactly, case included, and returns null when nothing matches, which
        /// callers check.
        /// </summary>
        public Telnotor.Net.Mobile.Wallet.Core.Entities.System.DocumentType ToDocumentTypeWallet(string documentTypeSolvitor)
        {
            return App.BDSQLite.SelectDocumentsTypes().Find(dt => dt.Acronym == documentTypeSolvitor);
        }

        /// <summary>
        /// Passed as the retry action of every error dialog in this class. It replaces the root
        /// page with a new NavigationPage holding PageWebViewLogin, discarding the current
        /// navigation stack.
        /// </summary>
        private void TryAgain()
        {
            Application.Current.MainPage = new NavigationPage(new PageWebViewLogin(false));
        }

        #endregion

        #region Enumerables

        /// <summary>
        /// Only the member name reaches the request URL; the numeric values are not used there.
        /// </summary>
        public enum ResponseModeOidc
        {
            form_post = 1,
            query = 2
        }

        #endregion
    }


    /// <summary>
    /// Mirrors the claims of the decoded token payload, with standard JWT claims such as iss, sub,
    /// aud, exp, iat, jti, nonce and at_hash beside custom ones. Only FirstName, PaternalSurname
    /// and Document are read in this file.
    /// </summary>
    class UserDataSolvitor
    {
        #region PROPIEDADES

        public string At_hash { get; set; }

        public string Sub { get; set; }

        public string EmailPersonal { get; set; }

        public string FirstName { get; set; }

        public string OracleIndex { get; set; }

        public string Kid { get; set; }

        public string Iss { get; set; }

        public string Document { get; set; }

        public string Nonce { get; set; }

        public string Branch { get; set; }

        public string Aud { get; set; }

        public string PaternalSurname { get; set; }

        /// <summary>
        /// In JWT, exp and iat are seconds since the Unix epoch; here they are held as int.
        /// </summary>
        public int Exp { get; set; }

        public int Iat { get; set; }

        public string Jti { get; set; }

        public string CodeDocumentType { get; set; }

        public string ProxyIndex { get; set; }

        #endregion
    }
}
