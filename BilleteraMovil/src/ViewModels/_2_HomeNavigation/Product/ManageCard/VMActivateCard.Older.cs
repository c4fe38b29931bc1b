/*
 * Prepares the card-activation screen's view model from its constructor. PageLoaded fills the two
 * PIN placeholders, creates an empty CardPin, picks the mini-keyboard icon, checks microphone
 * assistance and starts the welcome animation, in that order. Commands expose sending the PIN and
 * opening the mini keyboard. The CardPin and AnimationObject setters raise change notifications so
 * bound views refresh.
 */
using BilleteraMovil.Models;
using BilleteraMovil.Models._2_HomeNavigation.Product.ManageCards;
using BilleteraMovil.Models.Animations;
using BilleteraMovil.Resources.Img;
using Telnotor.AppMovil.CoreWallet.Controls.CustomControls;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Helpers.Lifecycle;
using Telnotor.AppMovil.CoreWallet.Models;
using Telnotor.Net.Mobile.Wallet.Core.Entities.ResponseFromWebServices.Product.DebitCard.ManageCard;
using Xamarin.Forms;

namespace BilleteraMovil.ViewModels._2_HomeNavigation.Product.ManageCard
{
    public class VMActivateCard : ViewModelBase
    {
        #region Attributes
        private CardPin cardPin;
        private Animation animationObject;
        #endregion

        #region Constructors
        /// <summary>
        /// Public builder
        /// </summary>
        public VMActivateCard()
        {
            // The constructor runs all page setup, so the view model is populated before any view
            // binds to it.
            PageLoaded();
        }
        #endregion

        #region Actions
        /// <summary>
        /// Actions to load the view when render
        /// </summary>
        private void PageLoaded()
        {
            PlaceholderEntryPin = TasksGeneralMessages.DescriptionPinOrPasswordCard;
            PlaceholderEntryPinConfirm = TasksGeneralMessages.DescriptionPinConfirmOrPasswordCard;
            // The new CardPin is assigned through the property, so bindings are notified and start
            // from empty PIN fields.
            CardPin = new CardPin();
            MiniKeyboardResource = ImageResources.Keyboard;
            ValidateMicrophoneAssitance();
            // The welcome animation starts only after the microphone assistance check has run.
            InitialAnimationWithLottie(MessageAssitance.Welcome);
        }
        #endregion

        #region Responsabilities
        /// <summary>
        /// Method to send the pin e pin confirm
        /// </summary>
        public Command SendPinCommand => new Command(async () =>
        {
            // The property is expression-bodied, so each read builds a new Command that wraps
            // SendPin.
            SendPin();
        });

        /// <summary>
        /// Method to minikey board
        /// </summary>
        public Command OpenMiniKeyboardCommand => new Command((sender) =>
        {
            // The command parameter is passed on unchanged as the sender argument of
            // OpenMiniKeyboard.
            OpenMiniKeyboard(sender);
        });
        #endregion

        #region Properties
        /// <summary>
        /// Objeto cardPin
        /// </summary>
        public CardPin CardPin
        {
            get { return cardPin; }
            set
            {
                cardPin = value;
                // OnPropertyChanged is called after the field is stored, so listeners read the new
                // CardPin.
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Objeto animationObject
        /// </summary>
        public Animation AnimationObject
        {
            get { return animationObject; }
            set
            {
                animationObject = value;
                OnPropertyChanged();
            }
        }
        #endregion

    }
}
