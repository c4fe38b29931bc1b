/*
 * Popup page with two bindable properties, a border color and a message text, that XAML can bind
 * to; the constructor loads the component and can then clear the page background.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Helpers.UserControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserDialog : PopupPage
    {
        #region Implementation of setters and getters
        /// <summary>
        /// Defaults to Transparent; TwoWay lets changes made on the page flow back to the bound
        /// source.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(UserDialog),
                Color.Transparent, BindingMode.TwoWay);

        /// <summary>
        /// Its the color around the dialog frame
        /// </summary>
        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        /// <summary>
        /// Defaults to "Text Message" until a value is set or bound.
        /// </summary>
        public static readonly BindableProperty TextMessageProperty =
            BindableProperty.Create(nameof(TextMessage), typeof(string), typeof(UserDialog),
                "Text Message", BindingMode.TwoWay);
        public string TextMessage
        {
            get => (string)GetValue(TextMessageProperty);
            set => SetValue(TextMessageProperty, value);
        }
        #endregion

        /// <summary>
        /// Constructor for the UserDialog view
        /// </summary>
        /// <param name="transparentBackgroundColor">Defines if the component will have a transparent background. Default is false</param>
        public UserDialog(bool transparentBackgroundColor = false)
        {
            InitializeComponent();
            // Runs after InitializeComponent, so when the flag is false, the background left by
            // initialization is reassigned unchanged.
            BackgroundColor = transparentBackgroundColor ? Color.Transparent : BackgroundColor;
        }
    }
}
