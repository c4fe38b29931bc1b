/*
 * Shows a full-page message: the constructor picks an embedded icon by message kind, fills the
 * title, body and button text, and may hide the title. A tap on the button is passed on through a
 * public event, so the page does nothing on its own and the caller decides what happens next, such
 * as closing it.
 */
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views
{
    /// <summary>
    /// Page error.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageError : ContentPage
    {
        /// <summary>
        /// The event handler action button error. ERROR
        /// </summary>
        public event EventHandler EventHandlerActionBtnError;

        /// <summary>
        /// Initializes a new instance of the <see cref="PageError"/> class.
        /// </summary>
        /// <param name="titleMessage">Title message.</param>
        /// <param name="message">Message.</param>
        /// <param name="typeMessage">Type message.</param>
        /// <param name="nameButton">Name button.</param>
        public PageError(string titleMessage, string message, TypesMessage typeMessage, string nameButton)
        {
            // Must run first, because it creates the named controls that the rest of the
            // constructor sets.
            InitializeComponent();
            // A kind not listed here leaves the image with no source, and the title stays visible.
            switch (typeMessage)
            {
                case TypesMessage.TYPE_ERROR:
                    // Icons are embedded resources, looked up in the assembly that holds
                    // ImageResources.
                    imgSeePassword.Source = ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_action_error.png", typeof(Resources.Img.ImageResources).GetTypeInfo().Assembly);
                    // For errors and warnings only the icon and the message are shown.
                    lblTitleMessage.IsVisible = false;
                    break;
                case TypesMessage.TYPE_WARNING:
                    imgSeePassword.Source = ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_action_warning.png", typeof(Resources.Img.ImageResources).GetTypeInfo().Assembly);
                    lblTitleMessage.IsVisible = false;
                    break;
                case TypesMessage.TYPE_CONNECT_ERROR:
                    imgSeePassword.Source = ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_action_wifi_off.png", typeof(Resources.Img.ImageResources).GetTypeInfo().Assembly);
                    break;
                case TypesMessage.TYPE_SERVER_ERROR:
                    imgSeePassword.Source = ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_action_sync_problem.png", typeof(Resources.Img.ImageResources).GetTypeInfo().Assembly);
                    break;

                case TypesMessage.Type_update:
                    imgSeePassword.Source = ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_action_system_update.png", typeof(Resources.Img.ImageResources).GetTypeInfo().Assembly);
                    break;
            }

            // The title text is set even when the label was hidden above, so it only shows for the
            // other kinds.
            lblTitleMessage.Text = titleMessage;
            lblMenssage.Text = message;
            btnAccionArror.Text = nameButton;
        }

        void btnAccionArror_Clicked(object sender, EventArgs e)
        {
            // With no subscriber the tap is ignored; otherwise the page itself is passed as the
            // sender.
            if (this.EventHandlerActionBtnError != null)
            {
                this.EventHandlerActionBtnError(this, e);
            }
        }
    }
}
