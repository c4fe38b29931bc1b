/*
 * Maps image names to embedded resource ids and, as a XAML markup extension, turns an id into a
 * loadable image. The static properties return fixed resource ids that other code can pass around.
 * In XAML, the Source property is set and Xamarin.Forms then calls ProvideValue, which loads the
 * image from the assembly that defines this class.
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Resources.Img
{
    class ImageResources : IMarkupExtension
    {
        /// <summary>
        /// Each id is the full embedded resource name, made of the namespace path plus the file
        /// name. It must match the embedded file's name exactly for ImageSource.FromResource to
        /// find it.
        /// </summary>
        public static string LockCard { get => "BilleteraMovil.Resources.Img.lock_card.png"; }
        public static string CardEye { get => "BilleteraMovil.Resources.Img.card_eye.png"; }
        public static string MenuOptions { get => "BilleteraMovil.Resources.Img.ic_menu_options.png"; }
        public static string BuyDebitTransfer { get => "BilleteraMovil.Resources.Img.ic_buy_debit_transfer.png"; }
        public static string ModifyAliasProduct { get => "BilleteraMovil.Resources.Img.ic_modify_alias_product.png"; }
        public static string RedoCard { get => "BilleteraMovil.Resources.Img.ic_redo_card.png"; }
        public static string SeeSpend { get => "BilleteraMovil.Resources.Img.ic_see_spend.png"; }
        public static string BlackWest { get => "BilleteraMovil.Resources.Img.black_west.png"; }
        public static string Minimize { get => "BilleteraMovil.Resources.Img.minimize.png"; }
        public static string ReplaceProduct { get => "BilleteraMovil.Resources.Img.ic_replace_product.png"; }
        public static string Otp { get => "BilleteraMovil.Resources.Img.ic_otp.png"; }
        public static string Microphone { get => "BilleteraMovil.Resources.Img.ic_microphone.png"; }
        public static string MicrophoneRed { get => "BilleteraMovil.Resources.Img.ic_microphone_red.png"; }
        public static string KeyboardSelected { get => "BilleteraMovil.Resources.Img.ic_keyboard_selected.png"; }
        public static string MessageStop { get => "BilleteraMovil.Resources.Img.ic_message_stop.png"; }
        public static string MessageStart { get => "BilleteraMovil.Resources.Img.ic_message_start.png"; }

        /// <summary>
        /// Embedded resource id of the image
        /// </summary>
        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A null Source yields a null value, so the bound property simply gets no image.
            if (Source == null)
                return null;

            // The id is resolved against the assembly that defines ImageResources, so any image
            // referenced this way must be embedded in that assembly.
            return ImageSource.FromResource(Source, typeof(ImageResources).GetTypeInfo().Assembly);
        }
    }
}
