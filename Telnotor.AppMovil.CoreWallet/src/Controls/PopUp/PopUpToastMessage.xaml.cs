/*
 * Shows a popup with a title, a message and an icon. The constructor chooses label visibility and
 * a default embedded icon from the message kind, and a caller-supplied icon replaces that default.
 * Both texts are then assigned.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Telnotor.AppMovil.CoreWallet.Controls.PopUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopUpToastMessage : PopupPage
    {
        /// <summary>
        /// The two visibility flags are read only for Warning. Kinds the switch does not list keep
        /// the XAML defaults for both controls.
        /// </summary>
        public PopUpToastMessage(string titleMessage, string message, TypesMessage typesMessage, bool isVisibleTitle = false, bool IsVisibleIcon = false, ImageSource iconTitle = null)
        {
            // This must run first because it creates lblTitleMessage, imgTitleMessage and
            // lblMessage, which the switch and the text assignments use.
            InitializeComponent();
            switch (typesMessage)
            {
                case TypesMessage.Error:
                    lblTitleMessage.IsVisible = false;
                    // The title is hidden, but the image keeps its XAML visibility.
                    imgTitleMessage.Source = iconTitle ?? ImageSource.FromResource("Telnotor.AppMovil.CoreWallet.Helpers.Resources.Img.ic_action_error.png", typeof(Helpers.Resources.Img.ImageResources).GetTypeInfo().Assembly);
                    break;
                case TypesMessage.Warning:
                    lblTitleMessage.IsVisible = isVisibleTitle;
                    imgTitleMessage.IsVisible = IsVisibleIcon;
                    imgTitleMessage.Source = iconTitle ?? ImageSource.FromResource("Telnotor.AppMovil.CoreWallet.Helpers.Resources.Img.ic_action_warning.png", typeof(Helpers.Resources.Img.ImageResources).GetTypeInfo().Assembly);
                    break;
                // Wifi_off and Sync_Problem only change the icon source, so visibility stays as
                // the XAML declares it.
                case TypesMessage.Wifi_off:
                    imgTitleMessage.Source = iconTitle ?? ImageSource.FromResource("Telnotor.AppMovil.CoreWallet.Helpers.Resources.Img.ic_action_wifi_off.png", typeof(Helpers.Resources.Img.ImageResources).GetTypeInfo().Assembly);
                    break;
                case TypesMessage.Sync_Problem:
                    imgTitleMessage.Source = iconTitle ?? ImageSource.FromResource("Telnotor.AppMovil.CoreWallet.Helpers.Resources.Img.ic_action_sync_problem.png", typeof(Helpers.Resources.Img.ImageResources).GetTypeInfo().Assembly);
                    break;
                case TypesMessage.Confirmconfirmation:
                    lblTitleMessage.IsVisible = false;
                    imgTitleMessage.Source = iconTitle ?? ImageSource.FromResource("Telnotor.AppMovil.CoreWallet.Helpers.Resources.Img.ic_action_check_circle.png", typeof(Helpers.Resources.Img.ImageResources).GetTypeInfo().Assembly);
                    break;
            }
            // The title text is set even when the label was hidden above.
            lblTitleMessage.Text = titleMessage;
            lblMessage.Text = message;
        }
    }
}
