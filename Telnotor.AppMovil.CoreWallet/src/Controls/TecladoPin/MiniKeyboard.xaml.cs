/*
 * A popup page that collects a four-digit PIN through an on-screen keypad. Keypad taps fill the
 * first empty slot among txtCod_1 to txtCod_4, and delete clears the last filled one, so these
 * handlers fill slots left to right and empty them right to left. OK fails with a warning toast if
 * any slot is empty. Otherwise it joins the four slots into PinEntered, broadcasts the PIN through
 * MessagingCenter and closes the popup. Two bindable properties push an image to the delete button
 * and one color to the slots, underlines, keypad frame borders and labels.
 */
using System;
using System.Reflection;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Telnotor.AppMovil.CoreWallet.Controls.TecladoPin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MiniKeyboard : PopupPage
    {
        /// <summary>
        /// The default image comes from a resource embedded in the assembly that holds
        /// ImageResources. Bindable properties do not run propertyChanged for their default value,
        /// so imgbtnDelete keeps its XAML source until this property is set.
        /// </summary>
        public static readonly BindableProperty imgDeleteButtonProperty = BindableProperty.Create(nameof(ImgDeleteButton), typeof(ImageSource), typeof(MiniKeyboard), ImageSource.FromResource("Telnotor.AppMovil.CoreWallet.Helpers.Resources.Img.ic_action_done_all.png", typeof(Helpers.Resources.Img.ImageResources).GetTypeInfo().Assembly), BindingMode.TwoWay, propertyChanged: OnImgDeleteButtonChanged);

        /// <summary>
        /// Black is only the default, and OnColorKeyboardOTPChanged does not run for it. The
        /// controls keep their XAML colors until a different color is assigned.
        /// </summary>
        public static readonly BindableProperty colorkeyboardOTPProperty = BindableProperty.Create(nameof(ColorKeyboardOTP), typeof(Color), typeof(MiniKeyboard), Color.Black, BindingMode.TwoWay, propertyChanged: OnColorKeyboardOTPChanged);

        public ImageSource ImgDeleteButton
        { 
            get => (ImageSource)GetValue(imgDeleteButtonProperty);
            set => SetValue(imgDeleteButtonProperty, value);
        }

        public Color ColorKeyboardOTP
        {
            get => (Color)GetValue(colorkeyboardOTPProperty);
            set => SetValue(colorkeyboardOTPProperty, value);
        }

        /// <summary>
        /// Stays null until the first OK tap that passes validation.
        /// </summary>
        public string PinEntered { get; private set; }

        public event EventHandler EventHandlerPinEntered;

        public MiniKeyboard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Casting sender to Frame throws if this handler is attached to another view type. Frames
        /// whose content is not a Label are ignored, and a Label's Text is taken as the digit to
        /// enter.
        /// </summary>
        void TapGestureRecognizer_Selected_Keypad_Number(object sender, EventArgs e)
        {
            var selectedNumber = (Frame)sender;
            if (selectedNumber.Content is Label)
            {
                string selectedLabel = (selectedNumber.Content as Label)
                    .Text;
                SetSelectedNumber(selectedLabel);
            }
        }

        /// <summary>
        /// The else-if chain stops at the first empty slot. For example, slots "1", "2", "", "4"
        /// are marked invalid when slot 3 is checked.
        /// </summary>
        public void TapGestureRecognizer_OK(object sender, EventArgs e)
        {
            bool invalid = false;

            if (string.IsNullOrEmpty(txtCod_1.Text))
            {
                invalid = true;
            }
            else if (string.IsNullOrEmpty(txtCod_2.Text))
            {
                invalid = true;
            }
            else if (string.IsNullOrEmpty(txtCod_3.Text))
            {
                invalid = true;
            }
            else if (string.IsNullOrEmpty(txtCod_4.Text))
            {
                invalid = true;
            }
            if (invalid)
            {
                AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertencia", "La clave ingresada no es una clave válida", TypesMessage.Warning);
                return;
            }

            // Slots "1", "2", "3", "4" give the PIN "1234".
            PinEntered = txtCod_1.Text + txtCod_2.Text + txtCod_3.Text + txtCod_4.Text;
            // Subscribers only receive the PIN if they subscribe with the same <object, string>
            // type arguments and the message name "EventHandlerPinEntered".
            MessagingCenter.Send<object, string>(this, "EventHandlerPinEntered", PinEntered);
            // PopAsync is not awaited, so the method returns before the close animation finishes.
            PopupNavigation.Instance.PopAsync(true);
        }

        void TapGestureRecognizer_Delete(object sender, EventArgs e)
        {
            DeleteLastNumberEntered();
        }

        /// <summary>
        /// Writes the digit into the first empty slot, and ignores the tap once all four slots are
        /// filled. For example, with slots "5", "", "", "", a tap on 7 fills slot 2.
        /// </summary>
        void SetSelectedNumber(string selectedNumber)
        {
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
        }

        /// <summary>
        /// Clears the highest-numbered filled slot. With all slots empty, it does nothing.
        /// </summary>
        void DeleteLastNumberEntered()
        {
            if (!string.IsNullOrEmpty(txtCod_4.Text))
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
        /// Runs whenever ColorKeyboardOTP changes. It does nothing if the bindable object is not a
        /// MiniKeyboard.
        /// </summary>
        private static void OnColorKeyboardOTPChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var mini = bindable as MiniKeyboard;
            if (mini == null)
                return;

            // The chained assignment gives one color to all four slot texts.
            mini.txtCod_1.TextColor =
                mini.txtCod_2.TextColor =
                    mini.txtCod_3.TextColor =
                        mini.txtCod_4.TextColor = (Color)newValue;

            // The four BoxViews under the slots take the same color.
            mini.BoxView_1.Color =
                mini.BoxView_2.Color =
                    mini.BoxView_3.Color =
                        mini.BoxView_4.Color = (Color)newValue;

            // Borders of keypad frames 1 to 12 take the same color.
            mini.FrameNumber_1.BorderColor =
                mini.FrameNumber_2.BorderColor =
                    mini.FrameNumber_3.BorderColor =
                        mini.FrameNumber_4.BorderColor =
                            mini.FrameNumber_5.BorderColor =
                                mini.FrameNumber_6.BorderColor =
                                    mini.FrameNumber_7.BorderColor =
                                        mini.FrameNumber_8.BorderColor =
                                            mini.FrameNumber_9.BorderColor =
                                                mini.FrameNumber_10.BorderColor =
                                                    mini.FrameNumber_11.BorderColor =
                                                        mini.FrameNumber_12.BorderColor = (Color)newValue;

            // Text of keypad labels 1 to 11 takes the same color.
            mini.lblNumber_1.TextColor =
                mini.lblNumber_2.TextColor =
                    mini.lblNumber_3.TextColor =
                        mini.lblNumber_4.TextColor =
                            mini.lblNumber_5.TextColor =
                                mini.lblNumber_6.TextColor =
                                    mini.lblNumber_7.TextColor =
                                        mini.lblNumber_8.TextColor =
                                            mini.lblNumber_9.TextColor =
                                                mini.lblNumber_10.TextColor =
                                                    mini.lblNumber_11.TextColor = (Color)newValue;
        }

        /// <summary>
        /// Copies the new image straight to imgbtnDelete. It does nothing if the bindable object is
        /// not a MiniKeyboard.
        /// </summary>
        private static void OnImgDeleteButtonChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var mini = bindable as MiniKeyboard;
            if (mini == null)
                return;

            mini.imgbtnDelete.Source = (ImageSource)newValue;
        }
    }
}
