/*
 * A Rg.Plugins.Popup page that shows an error: an image, titles, a message and a device id are
 * stacked in a scroll view above an Accept button. Its properties are plain wrappers that write
 * straight to the child controls, not bindable properties, so callers set them in code after
 * construction. Accept only raises ProcessCompleted; the page neither closes nor ends anything
 * itself, so a subscriber has to do that.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;

namespace Telnotor.Net.Mobile.Wallet.Core.Utilities
{
    /// <summary>
    /// Página de error que muestra la excepción registrada; el botón cierra el proceso.
    /// </summary>
    public class PageError : PopupPage
    {
        /// <summary>
        /// The fixed 75-unit height keeps the image from pushing the text and button off screen.
        /// </summary>
        private readonly Image image = new Image { HeightRequest = 75 };
        private readonly Label lblExceptionTitle = new Label { FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center };
        private readonly Label lblMessageTitle = new Label { FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center };
        private readonly Label lblMessageText = new Label { HorizontalTextAlignment = TextAlignment.Center };
        private readonly Label lblUserDeviceID = new Label { HorizontalTextAlignment = TextAlignment.Center };
        /// <summary>
        /// Starts hidden; the text stays invisible until IsVisibleHiddenData is set.
        /// </summary>
        private readonly Label lblHiddenData = new Label { IsVisible = false };
        private readonly Button btnAccept = new Button { Text = "Aceptar" };

        public event EventHandler ProcessCompleted;

        public PageError()
        {
            BackgroundColor = Color.White;
            // The page, not the button, is the sender. With no subscriber, a click does nothing.
            btnAccept.Clicked += (sender, e) => ProcessCompleted?.Invoke(this, e);
            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = 20,
                    Children = { image, lblExceptionTitle, lblMessageTitle, lblMessageText, lblUserDeviceID, lblHiddenData, btnAccept }
                }
            };
        }

        /// <summary>
        /// Because these are not BindableProperty wrappers, XAML bindings cannot target them.
        /// </summary>
        public bool IsVisibleHiddenData { get => lblHiddenData.IsVisible; set => lblHiddenData.IsVisible = value; }
        public string TextHiddenData { get => lblHiddenData.Text; set => lblHiddenData.Text = value; }
        public ImageSource ImageSource { get => image.Source; set => image.Source = value; }
        public string ExceptionTitle { get => lblExceptionTitle.Text; set => lblExceptionTitle.Text = value; }
        public string ErrorUserDeviceID { get => lblUserDeviceID.Text; set => lblUserDeviceID.Text = value; }
        public Color ButtonColor { get => btnAccept.BackgroundColor; set => btnAccept.BackgroundColor = value; }
        public string MessageTitle { get => lblMessageTitle.Text; set => lblMessageTitle.Text = value; }
        public string MessageText { get => lblMessageText.Text; set => lblMessageText.Text = value; }
    }
}
