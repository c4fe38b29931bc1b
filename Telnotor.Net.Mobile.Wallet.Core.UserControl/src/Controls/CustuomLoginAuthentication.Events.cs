/*
 * Holds the state and events of a login view: a stored X/Y position, optional keyboard height and
 * distance, events that pass strings or a remember option to subscribers, a popup command, and the
 * selected remember option.
 */
using System;
using System.Windows.Input;

using Telnotor.Net.Mobile.Wallet.Core.Utilities;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Telnotor.Net.Mobile.Wallet.Core.UserControl.Controls
{
    /// <summary>
    /// Custuom Login Authentication.
    /// </summary>
    public partial class CustuomLoginAuthentication : ContentView
    {
        private double _initialX, _initialY;
        /// <summary>
        /// Nullable, so an unset value differs from zero.
        /// </summary>
        private double? _keyboardHeight;
        private double? _distance;
        public event EventHandler<string> Authentication;
        public event EventHandler<string> ChangeData;
        public event EventHandler<string> ResetPassword;
        public event EventHandler<EnumRememberData> Remember;
        public event EventHandler RegisterUser;
        public ICommand OnOpenPopup;
        public event EventHandler FlyToEndCurrentPopup;
        /// <summary>
        /// Reads the view's current Height on each access instead of storing it.
        /// </summary>
        private double borderViewHeight { get { return this.Height; } }

        /// <summary>
        /// The explicit values fix each option's integer value when cast.
        /// </summary>
        public enum EnumRememberData
        {
            RememberUserNameProfile = 0,
            RememberAutenticationData = 1,
            RememberPasswordData = 2
        }

        private EnumRememberData selectRememberData;
    }
}
