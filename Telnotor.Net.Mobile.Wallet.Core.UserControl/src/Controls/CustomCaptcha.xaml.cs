/*
 * Shows a five-character captcha of uppercase letters and digits and checks what the user types
 * against it. The constructor builds the first code after the XAML is loaded. Both the refresh tap
 * and a failed check rebuild it through GenerateCaptchaCode, which rewrites GeneratedCode and the
 * five labels together. Pressing validate compares the entry with GeneratedCode, stores the result
 * in IsValidCode and then raises Event_ValidateCode, so handlers should read IsValidCode when the
 * event fires. The bindable properties only carry appearance and text values for the layout.
 */
using System;
using System.Security.Cryptography;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Telnotor.Net.Mobile.Wallet.Core.UserControl.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomCaptcha : ContentView
    {
        #region GLOBAL VARIABLES

        /// <summary>
        /// Holds the code now on screen. It is replaced on each generation, so a value read earlier
        /// goes stale after a refresh or a failed check.
        /// </summary>
        public string GeneratedCode { get; set; }
        /// <summary>
        /// Raised after every non-empty check, whether it passed or failed. An empty entry raises
        /// nothing.
        /// </summary>
        public event EventHandler Event_ValidateCode;
        /// <summary>
        /// Keeps the result of the last check. It starts false and stays unchanged when the entry
        /// is empty.
        /// </summary>
        public bool IsValidCode { get; set; }

        #endregion GLOBAL VARIABLES

        #region APPEARANCE PROPERTIES

        /// <summary>
        /// Each bindable property below is OneWay and has a default, such as 14.0 for FontSize and
        /// DarkGray for most colors, so a host that sets nothing still gets a usable look.
        /// </summary>
        public static readonly BindableProperty ControlFontFamilyProperty = BindableProperty.Create(nameof(ControlFontFamily), typeof(string), typeof(CustomCaptcha), string.Empty, BindingMode.OneWay);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(CustomCaptcha), 14.0, BindingMode.OneWay);

        public static readonly BindableProperty HeaderTextColorProperty = BindableProperty.Create(nameof(HeaderTextColor), typeof(Color), typeof(CustomCaptcha), Color.DarkGray, BindingMode.OneWay);
        public static readonly BindableProperty CaptchaTextColorProperty = BindableProperty.Create(nameof(CaptchaTextColor), typeof(Color), typeof(CustomCaptcha), Color.DarkGray, BindingMode.OneWay);
        public static readonly BindableProperty FooterTextColorProperty = BindableProperty.Create(nameof(FooterTextColor), typeof(Color), typeof(CustomCaptcha), Color.DarkGray, BindingMode.OneWay);
        public static readonly BindableProperty UpdateButtonColorProperty = BindableProperty.Create(nameof(UpdateButtonColor), typeof(Color), typeof(CustomCaptcha), Color.DarkGray, BindingMode.OneWay);
        public static readonly BindableProperty CaptchaBackgroundColorProperty = BindableProperty.Create(nameof(CaptchaBackgroundColor), typeof(Color), typeof(CustomCaptcha), Color.Transparent, BindingMode.OneWay);
        public static readonly BindableProperty TextBoxColorProperty = BindableProperty.Create(nameof(TextBoxColor), typeof(Color), typeof(CustomCaptcha), Color.DarkGray, BindingMode.OneWay);
        public static readonly BindableProperty BackgroundColorButtonValidateCodeProperty = BindableProperty.Create(nameof(BackgroundColorButtonValidateCode), typeof(Color), typeof(CustomCaptcha), Color.LightGray, BindingMode.OneWay);
        public static readonly BindableProperty TextColorButtonValidateCodeProperty = BindableProperty.Create(nameof(TextColorButtonValidateCode), typeof(Color), typeof(CustomCaptcha), Color.LightGray, BindingMode.OneWay);
        public static readonly BindableProperty ControlHorizontalOptionsProperty = BindableProperty.Create(nameof(ControlHorizontalOptions), typeof(LayoutOptions), typeof(CustomCaptcha), LayoutOptions.FillAndExpand, BindingMode.OneWay);

        public static readonly BindableProperty TextHeaderProperty = BindableProperty.Create(nameof(TextHeader), typeof(string), typeof(CustomCaptcha), "Text Header", BindingMode.OneWay);
        public static readonly BindableProperty TextFooterProperty = BindableProperty.Create(nameof(TextFooter), typeof(string), typeof(CustomCaptcha), "Text Footer", BindingMode.OneWay);
        public static readonly BindableProperty TextButtonValidateCodeProperty = BindableProperty.Create(nameof(TextButtonValidateCode), typeof(string), typeof(CustomCaptcha), "Validar código", BindingMode.OneWay);

        public string ControlFontFamily
        {
            get => (string)GetValue(ControlFontFamilyProperty);
            set => SetValue(ControlFontFamilyProperty, value);
        }
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public Color HeaderTextColor
        {
            get => (Color)GetValue(HeaderTextColorProperty);
            set => SetValue(HeaderTextColorProperty, value);
        }
        public Color CaptchaTextColor
        {
            get => (Color)GetValue(CaptchaTextColorProperty);
            set => SetValue(CaptchaTextColorProperty, value);
        }
        public Color FooterTextColor
        {
            get => (Color)GetValue(FooterTextColorProperty);
            set => SetValue(FooterTextColorProperty, value);
        }
        public Color UpdateButtonColor
        {
            get => (Color)GetValue(UpdateButtonColorProperty);
            set => SetValue(UpdateButtonColorProperty, value);
        }
        public Color CaptchaBackgroundColor
        {
            get => (Color)GetValue(CaptchaBackgroundColorProperty);
            set => SetValue(CaptchaBackgroundColorProperty, value);
        }
        public Color TextBoxColor
        {
            get => (Color)GetValue(TextBoxColorProperty);
            set => SetValue(TextBoxColorProperty, value);
        }
        public Color BackgroundColorButtonValidateCode
        {
            get => (Color)GetValue(BackgroundColorButtonValidateCodeProperty);
            set => SetValue(BackgroundColorButtonValidateCodeProperty, value);
        }
        public Color TextColorButtonValidateCode
        {
            get => (Color)GetValue(TextColorButtonValidateCodeProperty);
            set => SetValue(TextColorButtonValidateCodeProperty, value);
        }
        public LayoutOptions ControlHorizontalOptions
        {
            get => (LayoutOptions)GetValue(ControlHorizontalOptionsProperty);
            set => SetValue(ControlHorizontalOptionsProperty, value);
        }

        public string TextHeader
        {
            get => (string)GetValue(TextHeaderProperty);
            set => SetValue(TextHeaderProperty, value);
        }
        public string TextFooter
        {
            get => (string)GetValue(TextFooterProperty);
            set => SetValue(TextFooterProperty, value);
        }
        public string TextButtonValidateCode
        {
            get => (string)GetValue(TextButtonValidateCodeProperty);
            set => SetValue(TextButtonValidateCodeProperty, value);
        }
        #endregion APPERANCE PROPERTIES

        /// <summary>
        /// InitializeComponent must run first, because generating the code writes into the labels
        /// of gridCaptcha that the XAML creates.
        /// </summary>
        public CustomCaptcha()
        {
            InitializeComponent();
            GenerateCaptchaCode();
        }

        /// <summary>
        /// Gives the user a new code on request. The text already typed in the entry is left as it
        /// is.
        /// </summary>
        private void UpdateCaptchaCode_Tapped(object sender, EventArgs e)
        {
            GenerateCaptchaCode();
        }

        /// <summary>
        /// Builds the code one character at a time and writes each character into both
        /// GeneratedCode and its label, so what is shown and what is checked match. With 36 symbols
        /// in 5 positions there are 36^5 = 60,466,176 possible codes.
        /// </summary>
        private void GenerateCaptchaCode()
        {
            GeneratedCode = string.Empty;
            char[] arrayCaptchaCode = new char[5];
            // Expects the first five children of gridCaptcha to be labels in display order, since
            // the child at index i shows character i.
            var c = gridCaptcha.Children;
            for (int i = 0; i < arrayCaptchaCode.Length; i++)
            {
                arrayCaptchaCode[i] = Random_Alphanumeric_String();
                GeneratedCode += arrayCaptchaCode[i].ToString();
                (c[i] as Label).Text = arrayCaptchaCode[i].ToString();
            }
        }

        /// <summary>
        /// Returns a single character despite its name, picked uniformly from the 36-symbol
        /// alphabet by the cryptographic generator. GetInt32(36) yields an index from 0 to 35.
        /// </summary>
        private char Random_Alphanumeric_String()
        {
            string inputStr = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            return inputStr[RandomNumberGenerator.GetInt32(inputStr.Length)];
        }

        private void btnValidateCode_Clicked(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(textCaptchaCodeEntered.Text))
            {
                // Equals compares ordinally and is case-sensitive, and the alphabet has only
                // uppercase letters. So typing "ab12c" for a shown "AB12C" fails. The entry is not
                // trimmed, so a trailing space also fails.
                if (textCaptchaCodeEntered.Text.Equals(GeneratedCode))
                {
                    IsValidCode = true;
                }
                else
                {
                    // A wrong entry clears the box and replaces the code, so each code gets one
                    // attempt. The event fires only after the new code is in place.
                    IsValidCode = false;
                    textCaptchaCodeEntered.Text = string.Empty;
                    GenerateCaptchaCode();
                }

                // Passes null rather than EventArgs.Empty, so handlers must not read the event
                // args.
                Event_ValidateCode?.Invoke(this, null);
            }
        }
    }
}
