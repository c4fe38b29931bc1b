/*
 * A popup page that holds the settings for entering a PIN: its length, whether it is numeric or
 * masked, a title, bar colors, a sync and an async validator, and success and error commands. Each
 * public property wraps GetValue and SetValue on its own static BindableProperty, so values set in
 * XAML, through bindings or in code share one store. The page only stores these values; nothing
 * shown here calls the validators or commands. The constructor builds the layout from the compiled
 * XAML.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Telnotor.AppMovil.CoreWallet.Controls.CustomControls.CustomPin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomPinPopup : PopupPage
    {
        /// <summary>
        /// Default length is 6. TwoWay mode lets a bound source pick up changes made on the page.
        /// </summary>
        public static readonly BindableProperty PinLengthProperty = BindableProperty.Create(
            nameof(PinLength),
            typeof(int),
            typeof(CustomPinPopup),
            6,
            BindingMode.TwoWay);

        /// <summary>
        /// Takes the entered characters as a list and returns whether the PIN is accepted. Null by
        /// default, so no check is set until one is bound.
        /// </summary>
        public static readonly BindableProperty ValidatorProperty = BindableProperty.Create(
            nameof(Validator),
            typeof(Func<IList<char>, bool>),
            typeof(CustomPinPopup),
            null,
            BindingMode.TwoWay);

        /// <summary>
        /// Async form of Validator: it gets the same character list and returns a task that gives
        /// the accept or reject result.
        /// </summary>
        public static readonly BindableProperty ValidatorAsyncProperty = BindableProperty.Create(
            nameof(ValidatorAsync),
            typeof(Func<IList<char>, Task<bool>>),
            typeof(CustomPinPopup),
            null,
            BindingMode.TwoWay);

        public static readonly BindableProperty SuccessCommandProperty = BindableProperty.Create(
            nameof(SuccessCommand),
            typeof(ICommand),
            typeof(CustomPinPopup),
            null,
            BindingMode.TwoWay);

        public static readonly BindableProperty BarPopupBackgroundColorProperty = BindableProperty.Create(
            nameof(BarPopupBackgroundColor),
            typeof(Color),
            typeof(CustomPinPopup),
            null,
            BindingMode.TwoWay);

        public static readonly BindableProperty BarPopupTextColorProperty = BindableProperty.Create(
            nameof(BarPopupTextColor),
            typeof(Color),
            typeof(CustomPinPopup),
            null,
            BindingMode.TwoWay);

        /// <summary>
        /// Defaults to true, so the PIN counts as numeric unless this is set to false.
        /// </summary>
        public static readonly BindableProperty IsNumericPinProperty = BindableProperty.Create(
            nameof(IsNumericPin),
            typeof(bool),
            typeof(CustomPinPopup),
            true,
            BindingMode.TwoWay);

        public static readonly BindableProperty ErrorCommandProperty = BindableProperty.Create(
            nameof(ErrorCommand),
            typeof(ICommand),
            typeof(CustomPinPopup),
            null,
            BindingMode.TwoWay);

        /// <summary>
        /// Defaults to false, so typed characters show unless this is set.
        /// </summary>
        public static readonly BindableProperty IsMaskedPinProperty = BindableProperty.Create(
            nameof(IsMaskedPin),
            typeof(bool),
            typeof(CustomPinPopup),
            false,
            BindingMode.TwoWay);

        /// <summary>
        /// Title text for the PIN prompt. It has no default text.
        /// </summary>
        public static readonly BindableProperty TitlePinProperty = BindableProperty.Create(
            nameof(TitlePin),
            typeof(string),
            typeof(CustomPin),
            null,
            BindingMode.TwoWay);

        public int PinLength
        {
            get => (int)GetValue(PinLengthProperty);
            set
            {
                // Zero or a negative length, such as 0 or -4, throws before SetValue runs, so the
                // stored length stays unchanged. Bindings and direct SetValue calls on
                // PinLengthProperty do not pass through this setter.
                if (value <= 0)
                {
                    throw new ArgumentException("El tamaño del pin debe ser positivo");
                }

                SetValue(PinLengthProperty, value);
            }
        }
        /// <summary>
        /// Wrapper over ValidatorProperty. Assigning null removes the synchronous check.
        /// </summary>
        public Func<IList<char>, bool> Validator { get => (Func<IList<char>, bool>)GetValue(ValidatorProperty); set => SetValue(ValidatorProperty, value); }

        public Func<IList<char>, Task<bool>> ValidatorAsync { get => (Func<IList<char>, Task<bool>>)GetValue(ValidatorAsyncProperty); set => SetValue(ValidatorAsyncProperty, value); }

        public ICommand SuccessCommand { get => (ICommand)GetValue(SuccessCommandProperty); set => SetValue(SuccessCommandProperty, value); }

        public Color BarPopupBackgroundColor { get => (Color)GetValue(BarPopupBackgroundColorProperty); set => SetValue(BarPopupBackgroundColorProperty, value); }

        public Color BarPopupTextColor { get => (Color)GetValue(BarPopupTextColorProperty); set => SetValue(BarPopupTextColorProperty, value); }

        public bool IsNumericPin { get => (bool)GetValue(IsNumericPinProperty); set => SetValue(IsNumericPinProperty, value); }

        /// <summary>
        /// Counterpart to SuccessCommand. It is stored here and not run by this page.
        /// </summary>
        public ICommand ErrorCommand { get => (ICommand)GetValue(ErrorCommandProperty); set => SetValue(ErrorCommandProperty, value); }

        public bool IsMaskedPin { get => (bool)GetValue(IsMaskedPinProperty); set => SetValue(IsMaskedPinProperty, value); }

        public string TitlePin { get => (string)GetValue(TitlePinProperty); set => SetValue(TitlePinProperty, value); }

        public CustomPinPopup()
        {
            // Builds the page's visual tree from its XAML. The XamlCompilation attribute compiles
            // that XAML ahead of time, so the page's named elements exist only after this call.
            InitializeComponent();
        }
    }
}
