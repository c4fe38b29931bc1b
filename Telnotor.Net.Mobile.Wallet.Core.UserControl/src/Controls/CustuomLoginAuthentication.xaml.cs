using Telnotor.Net.Mobile.Wallet.Core.Entities.EventArgs;
using Telnotor.Net.Mobile.Wallet.Core.Entities.System;
using Telnotor.Net.Mobile.Wallet.Core.UserControl.LocalResources.Entities;
using Telnotor.Net.Mobile.Wallet.Core.UserControl.PopUp;
using Telnotor.Net.Mobile.Wallet.Core.Utilities.Task;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Telnotor.Net.Mobile.Wallet.Core.UserControl.Controls
{
    /// <summary>
    /// Control de autenticación de usario
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustuomLoginAuthentication : ContentView
    {
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public CustuomLoginAuthentication()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds the record last read from or written to secure storage. RememberData replaces it
        /// with a new record on each save.
        /// </summary>
        private AuthenticationData _rememberAuthenticationData { get; set; }

        /// <summary>
        /// Evento de click sobre Registrar Usuario
        /// </summary>
        public event EventHandler Event_RegisterUser;

        /// <summary>
        /// Evento de click sobre Recordar clave
        /// </summary>
        public event EventHandler Event_RememberPassword;

        /// <summary>
        /// Tipo de letra de los campos del control
        /// </summary>
        public string ControlFontFamily
        {
            get { return (string)GetValue(ControlFontFamilyProperty); }
            set { SetValue(ControlFontFamilyProperty, value); }
        }

        /// <summary>
        /// Tipo de recordar los Datos de autenticación
        /// </summary>
        public EnumRememberData TypeRememberData
        {
            get { return (EnumRememberData)GetValue(TypeRememberDataProperty); }
            set { SetValue(TypeRememberDataProperty, value); }
        }

        /// <summary>
        /// Comando o metodo de ejecución de Inicio de sesión
        /// </summary>
        public ICommand LoginCommand
        {
            get { return (ICommand)GetValue(LoginCommandProperty); }
            set { SetValue(LoginCommandProperty, value); }
        }

        /// <summary>
        /// Expresion regular de la clave
        /// </summary>
        public string RegularExpressionPassword
        {
            get { return (string)GetValue(RegularExpressionPasswordProperty); }
            set { SetValue(RegularExpressionPasswordProperty, value); }
        }

        /// <summary>
        /// Expresion regular del correo eléctronico
        /// </summary>
        public string RegularExpressionEmail
        {
            get { return (string)GetValue(RegularExpressionEmailProperty); }
            set { SetValue(RegularExpressionEmailProperty, value); }
        }

        /// <summary>
        /// Expresion regular número de teléfono
        /// </summary>
        public string RegularExpressionPhoneNumber
        {
            get { return (string)GetValue(RegularExpressionPhoneNumberProperty); }
            set { SetValue(RegularExpressionPhoneNumberProperty, value); }
        }

        /// <summary>
        /// Expresion regular del usuario de inicio de sesión.
        /// </summary>
        public string RegularExpressionUserName
        {
            get { return (string)GetValue(RegularExpressionUserNameProperty); }
            set { SetValue(RegularExpressionUserNameProperty, value); }
        }

        /// <summary>
        /// Recordar clave
        /// </summary>
        public bool IsRememberPassword
        {
            get { return (bool)GetValue(IsRememberPasswordProperty); }
            set { SetValue(IsRememberPasswordProperty, value); }
        }

        /// <summary>
        /// Habilitar o deshabilitar el switch Guardar datos para una próxima autenticación
        /// </summary>
        public bool IsVisibleSwitchRememberData
        {
            get { return (bool)GetValue(IsVisibleSwitchRememberDataProperty); }
            set { SetValue(IsVisibleSwitchRememberDataProperty, value); }
        }

        /// <summary>
        /// Habilitar o deshabilitar la opcion de Registro de usuario
        /// </summary>
        public bool IsVisibleRegisterUser
        {
            get { return (bool)GetValue(IsVisibleRegisterUserProperty); }
            set { SetValue(IsVisibleRegisterUserProperty, value); }
        }

        /// <summary>
        /// Habilitar o deshabilitar el recordar la clave de usuario
        /// </summary>
        public bool IsVisibleForgetPassword
        {
            get { return (bool)GetValue(IsVisibleForgetPasswordProperty); }
            set { SetValue(IsVisibleForgetPasswordProperty, value); }
        }

        /// <summary>
        /// Habilitar o deshabilitar el campo de identificación (Tipo de documento y numero de identificación) 
        /// </summary>
        public bool IsVisibleIdentification
        {
            get { return (bool)GetValue(IsVisibleIdentificationProperty); }
            set { SetValue(IsVisibleIdentificationProperty, value); }
        }

        /// <summary>
        /// Habilitar o deshabilitar el campo de email
        /// </summary>
        public bool IsVisibleEmail
        {
            get { return (bool)GetValue(IsVisibleEmailProperty); }
            set { SetValue(IsVisibleEmailProperty, value); }
        }

        /// <summary>
        /// Habilitar o deshabilitar el campo de teléfono móvil
        /// </summary>
        public bool IsVisiblePhoneNumber
        {
            get { return (bool)GetValue(IsVisiblePhoneNumberProperty); }
            set { SetValue(IsVisiblePhoneNumberProperty, value); }
        }

        /// <summary>
        /// Habilitar o deshabilitar el campo de Usuario
        /// </summary>
        public bool IsVisibleUser
        {
            get { return (bool)GetValue(IsVisibleUserProperty); }
            set { SetValue(IsVisibleUserProperty, value); }
        }

        /// <summary>
        /// Tamaño de letra
        /// </summary>
        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        /// <summary>
        /// Color de texto general del control
        /// </summary>
        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        /// <summary>
        /// Color de campos cuando tiene el foco
        /// </summary>
        public Color FocusedColor
        {
            get { return (Color)GetValue(FocusedColorProperty); }
            set { SetValue(FocusedColorProperty, value); }
        }

        /// <summary>
        /// Color de Switch para recordar datos de autenticación
        /// </summary>
        public Color SwitchControlColor
        {
            get { return (Color)GetValue(SwitchControlColorProperty); }
            set { SetValue(SwitchControlColorProperty, value); }
        }

        /// <summary>
        /// Color de texto del botón recordar clave
        /// </summary>
        public Color TextColorButtonRememberPassword
        {
            get { return (Color)GetValue(TextColorButtonRememberPasswordProperty); }
            set { SetValue(TextColorButtonRememberPasswordProperty, value); }
        }

        /// <summary>
        /// Color de texto del botón Registrar Usuario
        /// </summary>
        public Color TextColorButtonRegisterUser
        {
            get { return (Color)GetValue(TextColorButtonRegisterUserProperty); }
            set { SetValue(TextColorButtonRegisterUserProperty, value); }
        }

        /// <summary>
        /// Color de texto del botón Iniciar sesión
        /// </summary>
        public Color TextColorButtonLogin
        {
            get { return (Color)GetValue(TextColorButtonLoginProperty); }
            set { SetValue(TextColorButtonLoginProperty, value); }
        }

        /// <summary>
        /// Color del botón Iniciar sesión
        /// </summary>
        public Color ColorButtonLogin
        {
            get { return (Color)GetValue(ColorButtonLoginProperty); }
            set { SetValue(ColorButtonLoginProperty, value); }
        }

        /// <summary>
        /// Color del texto del mensaje de error
        /// </summary>
        public Color TextColorErrorMessage
        {
            get { return (Color)GetValue(TextColorErrorMessageProperty); }
            set { SetValue(TextColorErrorMessageProperty, value); }
        }

        /// <summary>
        /// Texto del nombre del usuario del perfil
        /// </summary>
        public string TextUserNameProfile
        {
            get { return (string)GetValue(TextUserNameProfileProperty); }
            set { SetValue(TextUserNameProfileProperty, value); }
        }

        /// <summary>
        /// Color del texto de la Lista desplegable de tipos de documentos
        /// </summary>
        public Color TextColorDrop
        {
            get { return (Color)GetValue(TextColorDropProperty); }
            set { SetValue(TextColorDropProperty, value); }
        }

        /// <summary>
        /// Color del fondo de la Lista desplegable de tipos de documentos
        /// </summary>
        public Color BackgroundColorDrop
        {
            get { return (Color)GetValue(BackgroundColorDropProperty); }
            set { SetValue(BackgroundColorDropProperty, value); }
        }

        /// <summary>
        /// Texto del título de Bienvedida
        /// </summary>
        public string TextWelcomeTitle
        {
            get { return (string)GetValue(TextWelcomeTitleProperty); }
            set { SetValue(TextWelcomeTitleProperty, value); }
        }

        /// <summary>
        /// Texto del switch para recordar datos de autenticación
        /// </summary>
        public string TextTitleSwitchControl
        {
            get { return (string)GetValue(TextTitleSwitchControlProperty); }
            set { SetValue(TextTitleSwitchControlProperty, value); }
        }

        /// <summary>
        /// Texto del campo de tipo de documento
        /// </summary>
        public string TextTitleDocumentType
        {
            get { return (string)GetValue(TextTitleDocumentTypeProperty); }
            set { SetValue(TextTitleDocumentTypeProperty, value); }
        }

        /// <summary>
        /// Texto del campo de número de documento
        /// </summary>
        public string TextTitleDocumentNumber
        {
            get { return (string)GetValue(TextTitleDocumentNumberProperty); }
            set { SetValue(TextTitleDocumentNumberProperty, value); }
        }

        /// <summary>
        /// Texto del compo de correo electrónico
        /// </summary>
        public string TextTitleEmail
        {
            get { return (string)GetValue(TextTitleEmailProperty); }
            set { SetValue(TextTitleEmailProperty, value); }
        }

        /// <summary>
        /// Texto del compo de usuario
        /// </summary>
        public string TextTitleUserName
        {
            get { return (string)GetValue(TextTitleUserNameProperty); }
            set { SetValue(TextTitleUserNameProperty, value); }
        }

        /// <summary>
        /// Texto del campo de número de teléfono
        /// </summary>
        public string TextTitlePhoneNumber
        {
            get { return (string)GetValue(TextTitlePhoneNumberProperty); }
            set { SetValue(TextTitlePhoneNumberProperty, value); }
        }

        /// <summary>
        /// Texto del campo de contraseña
        /// </summary>
        public string TextTitlePassword
        {
            get { return (string)GetValue(TextTitlePasswordProperty); }
            set { SetValue(TextTitlePasswordProperty, value); }
        }

        /// <summary>
        /// Texto del botón de recordar clave
        /// </summary>
        public string TextTitleButtonRememberPassword
        {
            get { return (string)GetValue(TextTitleButtonRememberPasswordProperty); }
            set { SetValue(TextTitleButtonRememberPasswordProperty, value); }
        }

        /// <summary>
        /// Texto del botón de login
        /// </summary>
        public string TextTitleButtonLogin
        {
            get { return (string)GetValue(TextTitleButtonLoginProperty); }
            set { SetValue(TextTitleButtonLoginProperty, value); }
        }

        /// <summary>
        /// Texto del botón de registro de usuario
        /// </summary>
        public string TextTitleButtonRegisterUser
        {
            get { return (string)GetValue(TextTitleButtonRegisterUserProperty); }
            set { SetValue(TextTitleButtonRegisterUserProperty, value); }
        }

        /// <summary>
        /// Lista observable de los tipos de documentos
        /// </summary>
        public ObservableCollection<DocumentType> DocumentsTypes
        {
            get { return (ObservableCollection<DocumentType>)GetValue(DocumentsTypesProperty); }
            set { SetValue(DocumentsTypesProperty, value); }
        }


        /// <summary>
        /// Método OnBindingContextChanged.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
           
            base.OnBindingContextChanged();

            string data = string.Empty;

            // The record is fetched here only to test it for null, and it is fetched again below.
            // The inner null check guards that second read.
            if (TaskDataSecurity.GetDataInToMemory<AuthenticationData>("AuthenticationData") != null)
            {

                _rememberAuthenticationData = TaskDataSecurity.GetDataInToMemory<AuthenticationData>("AuthenticationData");

                if (_rememberAuthenticationData != null)
                {
                    // The switch is turned on because details were remembered, so they are saved
                    // again on the next login unless the user turns it off.
                    switchRememberData.IsOn = true;
                    
                    if (IsVisibleIdentification)
                    {
                        // Plain assignment is enough because data starts empty. The later fields
                        // append with +=, so their order fixes the marker's order.
                        data = "IsVisibleIdentification |";
                        // Assumes the stored record has a document type whenever identification is
                        // shown.
                        txtDocumentType.Text = _rememberAuthenticationData.DocumentType?.Acronym;
                        txtDocumentNumber.Text = _rememberAuthenticationData.DocumentNumber;
                    }

                    if (IsVisibleEmail)
                    {
                        data += "IsVisibleEmail |";
                        txtEmail.Text = _rememberAuthenticationData.Email;
                    }


                    if (IsVisibleUser)
                    {
                        data += "IsVisibleUser |";
                        txtUser.Text = _rememberAuthenticationData.UserName;
                    }

                    if (IsVisiblePhoneNumber)
                    {
                        data += "IsVisiblePhoneNumber |";
                        txtPhoneNumber.Text = _rememberAuthenticationData.PhoneNumber;
                    }


                    if (IsRememberPassword)
                    {
                        txtPassword.Text = _rememberAuthenticationData.Password;
                    }

                    // The marker string records which identity fields were visible before the
                    // remember-password branch below hides them. ChangeUser_Tapped reads it back
                    // to know which fields to show again. With identification and email visible it
                    // reads "IsVisibleIdentification |IsVisibleEmail |".
                    Preferences.Set("ConfiguredAuthenticationData", data);
                }
                else
                {
                    switchRememberData.IsOn = false;
                }

                if (TypeRememberData == EnumRememberData.RememberPasswordData && !string.IsNullOrEmpty(TextUserNameProfile))
                {
                    // The entries are filled above before they are hidden here, so their text
                    // stays in them and Login_Clicked still sends it in RememberPasswordData mode.
                    // With RememberPasswordData and an empty TextUserNameProfile, neither branch
                    // runs and visibility stays as the caller set it.
                    IsVisibleSwitchRememberData = false;
                    UserProfile.IsVisible = true;

                    if (IsVisibleIdentification)
                    {
                        IsVisibleIdentification = false;
                    }

                    if (IsVisibleEmail)
                    {
                        IsVisibleEmail = false;
                    }

                    if (IsVisibleUser)
                    {
                        IsVisibleUser = false;
                    }

                    if (IsVisiblePhoneNumber)
                    {
                        IsVisiblePhoneNumber = false;
                    }
                }
                else if(TypeRememberData == EnumRememberData.RememberAutenticationData)
                {
                    // In RememberAutenticationData mode the fields stay visible and filled, and
                    // the switch is offered again.
                    IsVisibleSwitchRememberData = true;
                    UserProfile.IsVisible = false;
                }
            }
            else
            {
                // With nothing remembered, the switch is offered and the profile view stays
                // hidden.
                IsVisibleSwitchRememberData = true;
                UserProfile.IsVisible = false;
            }
        }

        /// <summary>
        /// Evento focus en la caja de texto de Tipo de documento
        /// </summary>
        /// <param name="sender">Control que genera el evento</param>
        /// <param name="e">Evento asociado.</param>
        private async void TxtDocumentType_Focused(object sender, FocusEventArgs e)
        {
            // The list is rebuilt and a new popup pushed every time the document-type entry gets
            // focus. With DocumentsTypes null or empty, the popup still opens, with no items.
            ObservableCollection<ItemDropListViewModel> lstItemsDocumentList = new ObservableCollection<ItemDropListViewModel>();

            if (DocumentsTypes != null && DocumentsTypes.Count > 0)
            {
                foreach (DocumentType item in DocumentsTypes)
                {
                    // Each item shows "acronym - name", for example "AB - Name", but its Value
                    // carries only the acronym. That acronym is written to txtDocumentType and
                    // matched against Acronym at login.
                    var newItem = new ItemDropListViewModel
                    {
                        Id = item.Id.ToString(),
                        TextList = item.Acronym + " - " + item.Name,
                        Value = item.Acronym
                    };
                    // Each new item subscribes this control's selection handler.
                    newItem.Event_SelectItemCommand += DropList_Event_SelectItemCommand;
                    lstItemsDocumentList.Add(newItem);
                }
            }

            var dropList = new DropList
            {
                Items = lstItemsDocumentList,
                BackgroundColorDrop = BackgroundColorDrop,
                TextColorDrop = TextColorDrop,
                Animation = new ScaleAnimation
                {
                    PositionIn = MoveAnimationOptions.Center,
                    PositionOut = MoveAnimationOptions.Center,
                    EasingIn = Easing.BounceIn,
                    EasingOut = Easing.CubicOut
                },
                CloseWhenBackgroundIsClicked = true
            };

            await PopupNavigation.Instance.PushAsync(dropList, true);
        }

        /// <summary>
        /// Evento de selección de la lista desplegable de tipos de documentos
        /// </summary>
        /// <param name="sender">Control que genera el evento</param>
        /// <param name="e">Evento asociado.</param>
        private async void DropList_Event_SelectItemCommand(object sender, EventArgs e)
        {
            // A pop is attempted only when a popup is open, never on an empty stack.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync(true);
            }

            // sender is the item whose event fired, and its Value is the acronym.
            txtDocumentType.Text = (sender as ItemDropListViewModel).Value;

            // Focus moves on to the document number once a type is chosen.
            txtDocumentNumber.Focus();
        }

        /// <summary>
        /// Método Registro de usuario
        /// </summary>
        /// <param name="sender">Control que genera el evento</param>
        /// <param name="e">Evento asociado.</param>
        private void RegisterUser_Tapped(object sender, EventArgs e)
        {
            if (Event_RegisterUser != null)
            {
                // Handlers receive null as EventArgs and must not read it.
                Event_RegisterUser(this, null);
            }
        }

        /// <summary>
        /// Método Recordar clave
        /// </summary>
        /// <param name="sender">Control que genera el evento</param>
        /// <param name="e">Evento asociado.</param>
        private void RememberPassword_Tapped(object sender, EventArgs e)
        {
            if (Event_RememberPassword != null)
            {
                // As with Event_RegisterUser, handlers receive null as EventArgs.
                Event_RememberPassword(this, null);
            }
        }

        /// <summary>
        /// Evento de inicio de sesión
        /// </summary>
        /// <param name="sender">Objeto que genera el evento</param>
        /// <param name="e">Evento asociado.</param>
        private void Login_Clicked(object sender, EventArgs e)
        {          
            if (!ValidateFields())
            {
                return;
            }

            // IsOn is a nullable bool here, and .Value requires the switch to hold a value.
            if (switchRememberData.IsOn.Value)
            {
                RememberData();
            }
            else
            {
                // Turning the switch off overwrites the remembered data with an empty string under
                // the same key, so earlier details are not kept.
                TaskDataSecurity.StoreEncryptedDataInMemory<string>("AuthenticationData", string.Empty, true);
            }

            // Validation and remembering run even when no command is bound; only the command call
            // is skipped.
            if (LoginCommand != null)
            {
                var _authenticationData = new AuthenticationDataEventArgs();

                if (TypeRememberData == EnumRememberData.RememberAutenticationData)
                {
                    if (IsVisibleIdentification)
                    {
                        // FirstOrDefault leaves DocumentType null when no item's acronym equals
                        // the entry text. That text is the acronym written by
                        // DropList_Event_SelectItemCommand.
                        _authenticationData.DocumentType = (from docType in DocumentsTypes
                                                            where docType.Acronym == txtDocumentType.Text
                                                            select docType).FirstOrDefault();

                        _authenticationData.DocumentNumber = txtDocumentNumber.Text;
                    }

                    if (IsVisibleEmail)
                    {
                        _authenticationData.Email = txtEmail.Text;
                    }

                    if (IsVisibleUser)
                    {
                        _authenticationData.UserName = txtUser.Text;
                    }

                    if (IsVisiblePhoneNumber)
                    {
                        _authenticationData.PhoneNumber = txtPhoneNumber.Text;
                    }
                }
                else if (TypeRememberData == EnumRememberData.RememberPasswordData)
                {
                    // The document type is looked up only when a document number was entered;
                    // otherwise DocumentType stays unset.
                    if (!string.IsNullOrEmpty(txtDocumentNumber.Text))
                    {
                        _authenticationData.DocumentType = (from docType in DocumentsTypes
                                                            where docType.Acronym == txtDocumentType.Text
                                                            select docType).FirstOrDefault();

                        _authenticationData.DocumentNumber = txtDocumentNumber.Text;
                    }

                    // In this mode the identity fields may be hidden, so every entry is copied
                    // whatever its visibility. They still hold the values restored in
                    // OnBindingContextChanged.
                    _authenticationData.Email = txtEmail.Text;                  
                    _authenticationData.UserName = txtUser.Text;
                    _authenticationData.PhoneNumber = txtPhoneNumber.Text;
                }

                _authenticationData.Password = txtPassword.Text;

                // CanExecute is checked with the same argument that is passed to Execute.
                if (LoginCommand.CanExecute(_authenticationData))
                {
                    LoginCommand.Execute(_authenticationData);
                }
            }
        }

        /// <summary>
        /// Método que permite cambiar usuario
        /// </summary>
        /// <param name="sender">Control que genera el evento</param>
        /// <param name="e">Evento asociado.</param>
        private void ChangeUser_Tapped(object sender, EventArgs e)
        {
            // Returns to the full form: the profile view is hidden and the switch is offered
            // again.
            UserProfile.IsVisible = false;
            IsVisibleSwitchRememberData = true;
            // The password is cleared because it may have been restored for the previous user.
            txtPassword.Text = string.Empty;

            string data = Preferences.Get("ConfiguredAuthenticationData", string.Empty);

            // An empty marker means nothing was remembered. Then no identity field is shown again,
            // and only the switch and password are reset.
            if (!string.IsNullOrEmpty(data))
            {
                // These are substring checks. None of the four marker names contains another, so
                // each test matches only its own field.
                if (data.Contains("IsVisibleIdentification"))
                {
                    IsVisibleIdentification = true;
                    txtDocumentType.Text = string.Empty;
                    txtDocumentNumber.Text = string.Empty;
                }

                if (data.Contains("IsVisibleEmail"))
                {
                    IsVisibleEmail = true;
                    txtEmail.Text = string.Empty;
                }

                if (data.Contains("IsVisibleUser"))
                {
                    IsVisibleUser = true;
                    txtUser.Text = string.Empty;
                }

                if (data.Contains("IsVisiblePhoneNumber"))
                {
                    IsVisiblePhoneNumber = true;
                    txtPhoneNumber.Text = string.Empty;
                }
            }
            
            // Changing user also overwrites the remembered data, the same way Login_Clicked does
            // when the switch is off.
            TaskDataSecurity.StoreEncryptedDataInMemory<string>("AuthenticationData", string.Empty, true);
        }

        /// <summary>
        /// Método que permite guardar los datos de autenticación.
        /// </summary>
        private void RememberData()
        {
            // Replaces the cached record, so fields that are neither visible nor hidden behind the
            // profile view stay null in what gets stored.
            _rememberAuthenticationData = new AuthenticationData();

            bool save = false;

            string data = UserProfile.IsVisible ? Preferences.Get("ConfiguredAuthenticationData", string.Empty) : string.Empty;

            if (IsVisibleIdentification || data.Contains("IsVisibleIdentification"))
            {
                save = true;
                _rememberAuthenticationData.DocumentType = (from docType in DocumentsTypes
                                                            where docType.Acronym == txtDocumentType.Text
                                                            select docType).FirstOrDefault();

                _rememberAuthenticationData.DocumentNumber = txtDocumentNumber.Text;
            }

            if (IsVisibleEmail || data.Contains("IsVisibleEmail"))
            {
                save = true;
                _rememberAuthenticationData.Email = txtEmail.Text;
            }

            if (IsVisibleUser || data.Contains("IsVisibleUser"))
            {
                save = true;
                _rememberAuthenticationData.UserName = txtUser.Text;
            }

            if (IsVisiblePhoneNumber || data.Contains("IsVisiblePhoneNumber"))
            {
                save = true;
                _rememberAuthenticationData.PhoneNumber = txtPhoneNumber.Text;

            }

            // The password is stored only when IsRememberPassword is set. OnBindingContextChanged
            // restores it under the same condition.
            if (IsRememberPassword)
            {
                save = true;
                _rememberAuthenticationData.Password = txtPassword.Text;
            }

            // Nothing is stored when no field is visible and the password is not remembered. In
            // that case whatever was stored before stays.
            if (save)
            {
                TaskDataSecurity.StoreEncryptedDataInMemory<AuthenticationData>("AuthenticationData", _rememberAuthenticationData, true);
            }
        }

        /// <summary>
        /// Método que permite validar los campos.
        /// </summary>
        private bool ValidateFields()
        {
            // _isValid is set to true when any field fails, and the method returns its negation:
            // true means every required field passed.
            string _text = " * Campo requerido";
            bool _isValid = false;

            if (IsVisibleIdentification)
            {
                if (string.IsNullOrEmpty(txtDocumentType.Text))
                {
                    _isValid = true;
                    textDocumentType.HasError = true;
                    // The document type shows only "*" rather than the full message.
                    textDocumentType.ErrorText = "*";
                }
                else
                {
                    // A non-empty field still fails if it already carries an error from an earlier
                    // check.
                    _isValid = _isValid || textDocumentType.HasError;
                }

                if (string.IsNullOrEmpty(txtDocumentNumber.Text))
                {
                    _isValid = true;
                    textDocumentNumber.HasError = true;
                    textDocumentNumber.ErrorText = _text;
                }
                else
                {
                    _isValid = _isValid || textDocumentNumber.HasError;
                }
            }

            if (IsVisibleEmail)
            {
                if (string.IsNullOrEmpty(txtEmail.Text))
                {
                    _isValid = true;
                    textEmail.HasError = true;
                    textEmail.ErrorText = _text;
                }
                else
                {
                    _isValid = _isValid || textEmail.HasError;
                }
            }

            if (IsVisiblePhoneNumber)
            {
                // A phone field already in error ends validation at once, so the user and password
                // fields are not marked in this pass.
                if (textPhoneNumber.HasError)
                {
                    return false;
                }

                if (string.IsNullOrEmpty(txtPhoneNumber.Text))
                {
                    _isValid = true;
                    textPhoneNumber.HasError = true;
                    textPhoneNumber.ErrorText = _text;
                }
                else
                {
                    _isValid = _isValid || textPhoneNumber.HasError;
                }
            }

            if (IsVisibleUser)
            {
                // A user field already in error ends validation the same way, and the password is
                // then not marked.
                if (textUser.HasError)
                {
                    return false;
                }

                if (string.IsNullOrEmpty(txtUser.Text))
                {
                    _isValid = true;
                    textUser.HasError = true;
                    textUser.ErrorText = _text;
                }
                else
                {
                    _isValid = _isValid || textUser.HasError;
                }
            }

            if (string.IsNullOrEmpty(txtPassword.Text))
            {
                // An empty password already in error returns false without rewriting its message.
                if (textPassword.HasError)
                {
                    return false;
                }
                else
                {
                    _isValid = true;
                    textPassword.HasError = true;
                    textPassword.ErrorText = _text;
                }
            }
            else
            {
                _isValid = _isValid || textPassword.HasError;
            }

            if (_isValid)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Evento Focused
        /// </summary>
        /// <param name="sender">Control que genera el evento</param>
        /// <param name="e">Evento asociado.</param>
        private async void txtEntry_Focused(object sender, FocusEventArgs e)
        {
            // Empties the system clipboard whenever a bound entry gets focus, so a value copied
            // elsewhere cannot be pasted into these fields. This clears the clipboard for other
            // apps too.
            await Clipboard.SetTextAsync(string.Empty);
        }
    }
}
