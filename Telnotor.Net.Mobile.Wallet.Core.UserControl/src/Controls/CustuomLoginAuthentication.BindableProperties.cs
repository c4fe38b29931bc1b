namespace Telnotor.Net.Mobile.Wallet.Core.UserControl.Controls
{
    using Telnotor.Net.Mobile.Wallet.Core.Entities.System;
    using Telnotor.Net.Mobile.Wallet.Core.UserControl.PopUp;
    using Xamarin.Forms;
    using System.Collections.ObjectModel;
    using System.Windows.Input;
    using System;

    /// <summary>
    /// Defines the <see cref="CustuomLoginAuthentication" />.
    /// </summary>
    public partial class CustuomLoginAuthentication : ContentView
    {
        #region Bindable Property

        /// <summary>
        /// Defines the ControlFontFamilyProperty.
        /// </summary>
        public static readonly BindableProperty ControlFontFamilyProperty =
            BindableProperty.Create(nameof(ControlFontFamily), typeof(string), typeof(CustuomLoginAuthentication), string.Empty);

        /// <summary>
        /// Defines the TypeRememberDataProperty.
        /// </summary>
        public static readonly BindableProperty TypeRememberDataProperty =
            BindableProperty.Create(nameof(TypeRememberData), typeof(EnumRememberData), typeof(CustuomLoginAuthentication), EnumRememberData.RememberUserNameProfile);

        /// <summary>
        /// Defines the LoginCommandProperty.
        /// </summary>
        public static readonly BindableProperty LoginCommandProperty =
          BindableProperty.Create(nameof(LoginCommand), typeof(ICommand), typeof(CustuomLoginAuthentication), null, BindingMode.TwoWay);

        /// <summary>
        /// Defines the RegularExpressionPasswordProperty.
        /// </summary>
        public static readonly BindableProperty RegularExpressionPasswordProperty =
            BindableProperty.Create(nameof(RegularExpressionPassword), typeof(string), typeof(CustuomLoginAuthentication), string.Empty);

        /// <summary>
        /// Defines the RegularExpressionEmailProperty.
        /// </summary>
        public static readonly BindableProperty RegularExpressionEmailProperty =
            BindableProperty.Create(nameof(RegularExpressionEmail), typeof(string), typeof(CustuomLoginAuthentication), string.Empty);

        /// <summary>
        /// Defines the RegularExpressionPhoneNumberProperty.
        /// </summary>
        public static readonly BindableProperty RegularExpressionPhoneNumberProperty =
            BindableProperty.Create(nameof(RegularExpressionPhoneNumber), typeof(string), typeof(CustuomLoginAuthentication), string.Empty);

        /// <summary>
        /// Defines the RegularExpressionUserNameProperty.
        /// </summary>
        public static readonly BindableProperty RegularExpressionUserNameProperty =
            BindableProperty.Create(nameof(RegularExpressionUserName), typeof(string), typeof(CustuomLoginAuthentication), string.Empty);

        /// <summary>
        /// Defines the IsRememberPasswordProperty.
        /// </summary>
        public static readonly BindableProperty IsRememberPasswordProperty =
           BindableProperty.Create(nameof(IsRememberPassword), typeof(bool), typeof(CustuomLoginAuthentication), false);

        /// <summary>
        /// Defines the IsVisibleSwitchRememberDataProperty.
        /// </summary>
        public static readonly BindableProperty IsVisibleSwitchRememberDataProperty =
          BindableProperty.Create(nameof(IsVisibleSwitchRememberData), typeof(bool), typeof(CustuomLoginAuthentication), true);

        /// <summary>
        /// Defines the IsVisibleRegisterUserProperty.
        /// </summary>
        public static readonly BindableProperty IsVisibleRegisterUserProperty =
            BindableProperty.Create(nameof(IsVisibleRegisterUser), typeof(bool), typeof(CustuomLoginAuthentication), true);

        /// <summary>
        /// Defines the IsVisibleForgetPasswordProperty.
        /// </summary>
        public static readonly BindableProperty IsVisibleForgetPasswordProperty =
          BindableProperty.Create(nameof(IsVisibleForgetPassword), typeof(bool), typeof(CustuomLoginAuthentication), true);

        /// <summary>
        /// Defines the IsVisibleIdentificationProperty.
        /// </summary>
        public static readonly BindableProperty IsVisibleIdentificationProperty =
         BindableProperty.Create(nameof(IsVisibleIdentification), typeof(bool), typeof(CustuomLoginAuthentication), false);

        /// <summary>
        /// Defines the IsVisibleEmailProperty.
        /// </summary>
        public static readonly BindableProperty IsVisibleEmailProperty =
       BindableProperty.Create(nameof(IsVisibleEmail), typeof(bool), typeof(CustuomLoginAuthentication), false);

        /// <summary>
        /// Defines the IsVisiblePhoneNumberProperty.
        /// </summary>
        public static readonly BindableProperty IsVisiblePhoneNumberProperty =
       BindableProperty.Create(nameof(IsVisiblePhoneNumber), typeof(bool), typeof(CustuomLoginAuthentication), false);

        /// <summary>
        /// Defines the IsVisibleUserProperty.
        /// </summary>
        public static readonly BindableProperty IsVisibleUserProperty =
       BindableProperty.Create(nameof(IsVisibleUser), typeof(bool), typeof(CustuomLoginAuthentication), false);

        /// <summary>
        /// Defines the FontSizeProperty.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(CustuomLoginAuthentication), Convert.ToDouble(14));

        /// <summary>
        /// Defines the TextColorProperty.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
           BindableProperty.Create(nameof(TextColor), typeof(Xamarin.Forms.Color), typeof(CustuomLoginAuthentication));

        /// <summary>
        /// Defines the FocusedColorProperty.
        /// </summary>
        public static readonly BindableProperty FocusedColorProperty =
           BindableProperty.Create(nameof(FocusedColor), typeof(Xamarin.Forms.Color), typeof(CustuomLoginAuthentication));

        /// <summary>
        /// Defines the SwitchControlColorProperty.
        /// </summary>
        public static readonly BindableProperty SwitchControlColorProperty =
           BindableProperty.Create(nameof(SwitchControlColor), typeof(Xamarin.Forms.Color), typeof(CustuomLoginAuthentication), Xamarin.Forms.Color.Black);

        /// <summary>
        /// Defines the TextColorButtonRememberPasswordProperty.
        /// </summary>
        public static readonly BindableProperty TextColorButtonRememberPasswordProperty =
           BindableProperty.Create(nameof(TextColorButtonRememberPassword), typeof(Xamarin.Forms.Color), typeof(CustuomLoginAuthentication), Xamarin.Forms.Color.Black);

        /// <summary>
        /// Defines the TextColorButtonRegisterUserProperty.
        /// </summary>
        public static readonly BindableProperty TextColorButtonRegisterUserProperty =
           BindableProperty.Create(nameof(TextColorButtonRegisterUser), typeof(Xamarin.Forms.Color), typeof(CustuomLoginAuthentication), Xamarin.Forms.Color.Black);

        /// <summary>
        /// Defines the TextColorButtonLoginProperty.
        /// </summary>
        public static readonly BindableProperty TextColorButtonLoginProperty =
           BindableProperty.Create(nameof(TextColorButtonLogin), typeof(Xamarin.Forms.Color), typeof(CustuomLoginAuthentication), Xamarin.Forms.Color.Black);

        /// <summary>
        /// Defines the ColorButtonLoginProperty.
        /// </summary>
        public static readonly BindableProperty ColorButtonLoginProperty =
           BindableProperty.Create(nameof(ColorButtonLogin), typeof(Xamarin.Forms.Color), typeof(CustuomLoginAuthentication), Xamarin.Forms.Color.LightGray);

        /// <summary>
        /// Defines the TextColorErrorMessageProperty.
        /// </summary>
        public static readonly BindableProperty TextColorErrorMessageProperty =
           BindableProperty.Create(nameof(TextColorErrorMessage), typeof(Xamarin.Forms.Color), typeof(CustuomLoginAuthentication), Xamarin.Forms.Color.DarkRed);

        /// <summary>
        /// Defines the TextUserNameProfileProperty.
        /// </summary>
        public static readonly BindableProperty TextUserNameProfileProperty =
            BindableProperty.Create(nameof(TextUserNameProfile), typeof(string), typeof(CustuomLoginAuthentication), "My Name");

        /// <summary>
        /// Defines the TextWelcomeTitleProperty.
        /// </summary>
        public static readonly BindableProperty TextWelcomeTitleProperty =
            BindableProperty.Create(nameof(TextWelcomeTitle), typeof(string), typeof(CustuomLoginAuthentication), "My title");

        /// <summary>
        /// Defines the TextColorDropProperty.
        /// </summary>
        public static readonly BindableProperty TextColorDropProperty =
      BindableProperty.Create(nameof(TextColorDrop), typeof(Xamarin.Forms.Color), typeof(DropList));

        /// <summary>
        /// Defines the BackgroundColorDropProperty.
        /// </summary>
        public static readonly BindableProperty BackgroundColorDropProperty =
            BindableProperty.Create(nameof(BackgroundColorDrop), typeof(Xamarin.Forms.Color), typeof(DropList));

        /// <summary>
        /// Defines the TextTitleSwitchControlProperty.
        /// </summary>
        public static readonly BindableProperty TextTitleSwitchControlProperty =
            BindableProperty.Create(nameof(TextTitleSwitchControl), typeof(string), typeof(CustuomLoginAuthentication), "Recordar mis datos");

        /// <summary>
        /// Defines the TextTitleDocumentTypeProperty.
        /// </summary>
        public static readonly BindableProperty TextTitleDocumentTypeProperty =
            BindableProperty.Create(nameof(TextTitleDocumentType), typeof(string), typeof(CustuomLoginAuthentication), "Tipo");

        /// <summary>
        /// Defines the TextTitleDocumentNumberProperty.
        /// </summary>
        public static readonly BindableProperty TextTitleDocumentNumberProperty =
           BindableProperty.Create(nameof(TextTitleDocumentNumber), typeof(string), typeof(CustuomLoginAuthentication), "Número Documento");

        /// <summary>
        /// Defines the TextTitleEmailProperty.
        /// </summary>
        public static readonly BindableProperty TextTitleEmailProperty =
           BindableProperty.Create(nameof(TextTitleEmail), typeof(string), typeof(CustuomLoginAuthentication), "Email");

        /// <summary>
        /// Defines the TextTitleUserNameProperty.
        /// </summary>
        public static readonly BindableProperty TextTitleUserNameProperty =
           BindableProperty.Create(nameof(TextTitleUserName), typeof(string), typeof(CustuomLoginAuthentication), "Nombre Usuario");

        /// <summary>
        /// Defines the TextTitlePhoneNumberProperty.
        /// </summary>
        public static readonly BindableProperty TextTitlePhoneNumberProperty =
           BindableProperty.Create(nameof(TextTitlePhoneNumber), typeof(string), typeof(CustuomLoginAuthentication), "Teléfono");

        /// <summary>
        /// Defines the TextTitlePasswordProperty.
        /// </summary>
        public static readonly BindableProperty TextTitlePasswordProperty =
           BindableProperty.Create(nameof(TextTitlePassword), typeof(string), typeof(CustuomLoginAuthentication), "Contraseña");

        /// <summary>
        /// Defines the TextTitleButtonRememberPasswordProperty.
        /// </summary>
        public static readonly BindableProperty TextTitleButtonRememberPasswordProperty =
           BindableProperty.Create(nameof(TextTitleButtonRememberPassword), typeof(string), typeof(CustuomLoginAuthentication), "Recordar Contraseña");

        /// <summary>
        /// Defines the TextTitleButtonLoginProperty.
        /// </summary>
        public static readonly BindableProperty TextTitleButtonLoginProperty =
           BindableProperty.Create(nameof(TextTitleButtonLogin), typeof(string), typeof(CustuomLoginAuthentication), "Iniciar Sesión");

        /// <summary>
        /// Defines the TextTitleButtonRegisterUserProperty.
        /// </summary>
        public static readonly BindableProperty TextTitleButtonRegisterUserProperty =
           BindableProperty.Create(nameof(TextTitleButtonRegisterUser), typeof(string), typeof(CustuomLoginAuthentication), "Recordar Contraseña");

        /// <summary>
        /// Defines the DocumentsTypesProperty.
        /// </summary>
        public static readonly BindableProperty DocumentsTypesProperty =
            BindableProperty.Create(nameof(DocumentsTypes), typeof(ObservableCollection<DocumentType>), typeof(CustuomLoginAuthentication));
        #endregion
    }
}
