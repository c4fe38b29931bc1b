/*
 * Shows a loading popup whose label and activity indicator take the given text and color, and
 * closes it when an AdministratorPopUpNavegation sends the "Close Control Loading PopUp" message.
 * The constructor subscribes to that message, OnDisappearing removes the subscription and
 * OnAppearing restores it, with _closeSubscribed recording which state it is in.
 */
#region

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace Telnotor.AppMovil.CoreWallet.Controls.PopUp
{
    /// <summary>
    ///     Class to create a PopUp View
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopUpLoading : PopupPage
    {
        /// <summary>
        ///     Metodo constructor de la vista PopUpLoading
        /// </summary>
        public PopUpLoading(Color activityIndicatorColor, string textLabel = "Cargando...")
        {
            InitializeComponent();
            lblActivityIndicator.Text = textLabel;
            lblActivityIndicator.TextColor = activityIndicatorColor;
            activityIndicator.Color = activityIndicatorColor;

            // iOS draws the indicator 2.5 times larger; Android uses 1, and any other platform
            // keeps the value set in XAML.
            if (Device.RuntimePlatform == "iOS")
            {
                activityIndicator.Scale = 2.5;
            }
            else if (Device.RuntimePlatform == "Android")
            {
                activityIndicator.Scale = 1;
            }

            MessagingCenter.Subscribe<AdministratorPopUpNavegation>(this, "Close Control Loading PopUp", CloseLoadingPopUp);
        }

        /// <summary>
        /// Starts true because the constructor has already subscribed, so the first OnAppearing
        /// does not subscribe again.
        /// </summary>
        private bool _closeSubscribed = true;

        private async void CloseLoadingPopUp(AdministratorPopUpNavegation sender)
        {
            // Pops the top popup only when the popup stack is not empty.
            if (PopupNavigation.Instance.PopupStack.Count != 0)
            {
                await PopupNavigation.Instance.PopAsync(true);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!_closeSubscribed)
            {
                MessagingCenter.Subscribe<AdministratorPopUpNavegation>(this, "Close Control Loading PopUp", CloseLoadingPopUp);
                _closeSubscribed = true;
            }
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<AdministratorPopUpNavegation>(this, "Close Control Loading PopUp");
            _closeSubscribed = false;
            base.OnDisappearing();
        }
    }
}
