/*
 * Drives a six-slot keypad for entering a one-time numeric code. Taps on keypad frames write the
 * tapped label's text into the first empty slot, and the delete tap clears the last filled slot,
 * so the filled slots always form an unbroken run from slot one. The OK tap checks that all six
 * slots hold text. If they do, it joins them into OTPTokenEntered, raises
 * EventHandlerOTPTokenEntered and then runs OkOTPCommand; if not, it shows a warning toast. The
 * two appearance properties use static change callbacks to push their values onto the named XAML
 * elements.
 */
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Telnotor.AppMovil.CoreWallet.Controls.ValidaciónOTP
{
    /// <summary>
    /// Clase que contiene la información y métodos del componente de teclado OTP. 
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewTecladoValidacionOTP : ContentView
    {
        #region Definición de BindableProperty

        /// <summary>
        /// The default ImageSource is built once in this static initializer from an embedded
        /// resource in the assembly of ImageResources, and every instance shares it as the default.
        /// Setting the property runs OnImgDeleteButtonChanged, which copies the value onto
        /// imgbtnDelete.
        /// </summary>
        public static readonly BindableProperty imgDeleteButtonProperty =
        BindableProperty.Create(nameof(ImgDeleteButton), typeof(ImageSource), typeof(ViewTecladoValidacionOTP), defaultValue: ImageSource.FromResource("Telnotor.AppMovil.CoreWallet.Helpers.Resources.Img.ic_action_done_all.png", typeof(Helpers.Resources.Img.ImageResources).GetTypeInfo().Assembly), propertyChanged: OnImgDeleteButtonChanged);

       

        public Xamarin.Forms.ImageSource ImgDeleteButton
        {
            get { return (Xamarin.Forms.ImageSource)GetValue(imgDeleteButtonProperty); }
            set
            {
                SetValue(imgDeleteButtonProperty, value);
            }
        }

        /// <summary>
        /// The change callback runs only when the value actually changes. At startup the slots,
        /// underlines, frames and labels therefore keep the colors they were created with until a
        /// different color is set.
        /// </summary>
        public static readonly BindableProperty colorkeyboardOTPProperty =
            BindableProperty.Create(nameof(ColorKeyboardOTP), typeof(Color), typeof(ViewTecladoValidacionOTP), defaultValue: Color.Black, propertyChanged: OnColorKeyboardOTPChanged);

        

        public Xamarin.Forms.Color ColorKeyboardOTP
        {
            get { return (Xamarin.Forms.Color)GetValue(colorkeyboardOTPProperty); }
            set
            {
                SetValue(colorkeyboardOTPProperty, value);
            }
        }


        /// <summary>
        /// There is no default value, so the command is null until bound, and the OK handler then
        /// skips it.
        /// </summary>
        public static readonly BindableProperty OkOTPCommandProperty =
         BindableProperty.Create(nameof(OkOTPCommand), typeof(ICommand), typeof(ViewTecladoValidacionOTP));

        /// <summary>
        /// ICommand que se ejecuta al dar clic en el botón de OK para validar el código OTP basado en la RN070.
        /// </summary>
        public ICommand OkOTPCommand
        {
            get
            {
                return (ICommand)GetValue(OkOTPCommandProperty);
            }
            set
            {
                SetValue(OkOTPCommandProperty, value);
            }
        }
        #endregion

        public ViewTecladoValidacionOTP()
        {
            // This creates the named elements, such as txtCod_1 to txtCod_6, that every handler
            // and property callback reads, so it must run before any of them.
            InitializeComponent();
        }

        /// <summary>
        /// Only a successful OK tap sets this. It stays null until then, and neither delete nor a
        /// failed OK clears it, so it can still hold an earlier code.
        /// </summary>
        public string OTPTokenEntered { get; private set; }
        /// <summary>
        /// Click en el teclado OTP
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TapGestureRecognizer_Selected_Keypad_Number(object sender, EventArgs e)
        {
            // The handler assumes it is attached only to Frame elements, because any other sender
            // makes this cast throw.
            var element = (Frame)sender;

            // Frames whose content is not a Label are ignored.
            if (element.Content is Label)
            {
                string selectedNumber = (element.Content as Label).Text;
                SetSelectedNumber(selectedNumber);
            }
        }

        /// <summary>
        /// Evento click en el botón OK del teclado OTP.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TapGestureRecognizer_OK(object sender, EventArgs e)
        {
            // The chain stops at the first empty slot, because a single gap is enough to reject
            // the code.
            bool isEmpty = false;

            if (string.IsNullOrEmpty(txtCod_1.Text))
            {
                isEmpty = true;
            }
            else if (string.IsNullOrEmpty(txtCod_2.Text))
            {
                isEmpty = true;
            }
            else if (string.IsNullOrEmpty(txtCod_3.Text))
            {
                isEmpty = true;
            }
            else if (string.IsNullOrEmpty(txtCod_4.Text))
            {
                isEmpty = true;
            }
            else if (string.IsNullOrEmpty(txtCod_5.Text))
            {
                isEmpty = true;
            }
            else if (string.IsNullOrEmpty(txtCod_6.Text))
            {
                isEmpty = true;
            }

            if (isEmpty)
            {
                // Returning here leaves OTPTokenEntered unchanged and skips both the event and the
                // command.
                AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertencia", "Código invalido", TypesMessage.Warning);
                return;
            }

            // Example: slots holding 4, 0, 7, 1, 9, 2 give "407192".
            OTPTokenEntered = txtCod_1.Text + txtCod_2.Text + txtCod_3.Text + txtCod_4.Text + txtCod_5.Text + txtCod_6.Text;

            // The event fires before the command, so its handlers see the new token first. It
            // passes the tap's own EventArgs, not token data.
            if (EventHandlerOTPTokenEntered != null)
            {
                EventHandlerOTPTokenEntered(this, e);
            }

            // The control itself is the command parameter, so the command can read OTPTokenEntered
            // from it. If CanExecute returns false, nothing runs.
            if (OkOTPCommand != null && OkOTPCommand.CanExecute(this))
            {
                OkOTPCommand.Execute(this);
            }
        }

        public event EventHandler EventHandlerOTPTokenEntered;

        /// <summary>
        /// Evento click en el botón de borrado del teclado OTP.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TapGestureRecognizer_Delete(object sender, EventArgs e)
        {
            // Delete only ever removes the most recent digit, because slots fill strictly left to
            // right.
            DeleteLastNumberEntered();
        }

        /// <summary>
        /// Método que establece los digitos sobre la vista del componente 
        /// </summary>
        /// <param name="selectedNumber"></param>
        private void SetSelectedNumber(string selectedNumber)
        {
            // Example: with slots one and two filled, a tap on 9 sets txtCod_3 to "9". Once all
            // six slots are full, further taps change nothing.
            if (string.IsNullOrEmpty(txtCod_1.Text))
            {
                txtCod_1.Text = selectedNumber;

            }
            else if (string.IsNullOrEmpty(txtCod_2.Text))
            {
                txtCod_2.Text = selectedNumber;
            }
            else if (string.IsNullOrEmpty(txtCod_3.Text))
            {
                txtCod_3.Text = selectedNumber;
            }
            else if (string.IsNullOrEmpty(txtCod_4.Text))
            {
                txtCod_4.Text = selectedNumber;
            }
            else if (string.IsNullOrEmpty(txtCod_5.Text))
            {
                txtCod_5.Text = selectedNumber;
            }
            else if (string.IsNullOrEmpty(txtCod_6.Text))
            {
                txtCod_6.Text = selectedNumber;
            }
        }



        /// <summary>
        /// Método usado para eliminar el último número ingresado.
        /// </summary>
        private void DeleteLastNumberEntered()
        {
            // This scans from slot six backwards and clears only the first non-empty slot it
            // finds. When every slot is already empty, it does nothing.
            if (!string.IsNullOrEmpty(txtCod_6.Text))
            {
                txtCod_6.Text = string.Empty;
            }
            else if (!string.IsNullOrEmpty(txtCod_5.Text))
            {
                txtCod_5.Text = string.Empty;
            }
            else if (!string.IsNullOrEmpty(txtCod_4.Text))
            {
                txtCod_4.Text = string.Empty;
            }
            else if (!string.IsNullOrEmpty(txtCod_3.Text))
            {
                txtCod_3.Text = string.Empty;
            }
            else if (!string.IsNullOrEmpty(txtCod_2.Text))
            {
                txtCod_2.Text = string.Empty;
            }
            else if (!string.IsNullOrEmpty(txtCod_1.Text))
            {
                txtCod_1.Text = string.Empty;
            }
        }

        /// <summary>
        /// Evento BindablePropperty cuando el Color cambia.
        /// </summary>
        /// <param name="bindable"></param>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        private static void OnColorKeyboardOTPChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Property callbacks are static, so the instance comes from the bindable argument; any
            // other type is ignored.
            var btn = bindable as ViewTecladoValidacionOTP;
            if (btn == null) return;

            // In a chained assignment the right-hand cast is evaluated once and the same color is
            // stored into every target.
            btn.txtCod_1.TextColor = 
            btn.txtCod_2.TextColor = 
            btn.txtCod_3.TextColor = 
            btn.txtCod_4.TextColor = 
            btn.txtCod_5.TextColor =
            btn.txtCod_6.TextColor = (Color)newValue;

            btn.BoxView_1.Color = 
            btn.BoxView_2.Color = 
            btn.BoxView_3.Color = 
            btn.BoxView_4.Color = 
            btn.BoxView_5.Color =
            btn.BoxView_6.Color = (Color)newValue;

            // The border color goes to all twelve keypad frames.
            btn.FrameNumber_1.BorderColor = 
            btn.FrameNumber_2.BorderColor = 
            btn.FrameNumber_3.BorderColor = 
            btn.FrameNumber_4.BorderColor = 
            btn.FrameNumber_5.BorderColor = 
            btn.FrameNumber_6.BorderColor =
            btn.FrameNumber_7.BorderColor = 
            btn.FrameNumber_8.BorderColor = 
            btn.FrameNumber_9.BorderColor = 
            btn.FrameNumber_10.BorderColor = 
            btn.FrameNumber_11.BorderColor =
            btn.FrameNumber_12.BorderColor = (Color)newValue;

            // The text color goes to the keypad labels named lblNumber_1 through lblNumber_11.
            btn.lblNumber_1.TextColor = 
            btn.lblNumber_2.TextColor =
            btn.lblNumber_3.TextColor =
            btn.lblNumber_4.TextColor =
            btn.lblNumber_5.TextColor =
            btn.lblNumber_6.TextColor =
            btn.lblNumber_7.TextColor =
            btn.lblNumber_8.TextColor =
            btn.lblNumber_9.TextColor =
            btn.lblNumber_10.TextColor =
            btn.lblNumber_11.TextColor = (Color)newValue;
        }

        /// <summary>
        /// Evento BindablePropperty cuando el Imagen del botón cambia.
        /// </summary>
        /// <param name="bindable"></param>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        private static void OnImgDeleteButtonChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var btn = bindable as ViewTecladoValidacionOTP;
            if (btn == null) return;

            // The new image goes straight to the delete button; a null value leaves it with no
            // source.
            btn.imgbtnDelete.Source = (ImageSource)newValue;
        }        
    }
}
