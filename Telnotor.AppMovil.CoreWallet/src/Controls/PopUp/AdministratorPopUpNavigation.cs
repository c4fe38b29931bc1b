/*
 * Shows loading and toast popups through one lazily created, shared helper.
 * AdministratorPopUpNavegation.Instance builds an AdministratorPopUpNavegationPage around
 * PopupNavigation.Instance on first read and returns that same object afterwards. Each Call method
 * builds its page with a scale animation and awaits the push onto the wrapped navigation. Closing
 * goes to TasksGeneral.CloseOpenPopUps with that same navigation object.
 */
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Telnotor.AppMovil.CoreWallet.Controls.PopUp
{

    public sealed class AdministratorPopUpNavegation
    {
        public AdministratorPopUpNavegation() { }

        /// <summary>
        /// The setter is public while the getter is private, so callers can swap in a page built
        /// with another IPopupNavigation; setting null makes the next Instance read build a fresh
        /// one.
        /// </summary>
        public static AdministratorPopUpNavegationPage _instance { private get; set; }

        public static AdministratorPopUpNavegationPage Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AdministratorPopUpNavegationPage(PopupNavigation.Instance);
                }

                return _instance;
            }
        }
    }

    public class AdministratorPopUpNavegationPage
    {

        /// <summary>
        /// Every push and close in this class goes through this one object, given once in the
        /// constructor.
        /// </summary>
        private readonly IPopupNavigation PopupNavigation;

        public AdministratorPopUpNavegationPage(IPopupNavigation popupNavigation)
        {
            PopupNavigation = popupNavigation;
        }

        /// <summary>
        /// Tapping the background does not dismiss this popup, so it stays until
        /// CloseControlLoadingPopUp or other code removes it.
        /// </summary>
        public async Task CallControlLoadingPopUp(Color activityIndicatorColor, string textLabel = "Loading...")
        {
            var page = new PopUpLoading(activityIndicatorColor, textLabel)
            {
                Animation = new ScaleAnimation()
                {
                    EasingIn = Easing.BounceIn,
                    EasingOut = Easing.CubicOut,
                    PositionIn = MoveAnimationOptions.Bottom,
                    PositionOut = MoveAnimationOptions.Center
                },
                CloseWhenBackgroundIsClicked = false
            };

            await PopupNavigation.PushAsync(page);
        }

        /// <summary>
        /// This method has no await, so its work runs synchronously and it returns an already
        /// completed task.
        /// </summary>
        public async Task CloseControlLoadingPopUp()
        {
            TasksGeneral.CloseOpenPopUps(PopupNavigation);
        }

        /// <summary>
        /// A call with exactly title, message and type matches both overloads; C# picks this one
        /// because it fills no default values, so title and icon stay hidden.
        /// </summary>
        public async Task CallControlToastMessagePopUp(string titleMessage, string message, TypesMessage typesMessage = TypesMessage.Error)
        {
            var page = new PopUpToastMessage(titleMessage, message, typesMessage, false, false, null)
            {
                Animation = new ScaleAnimation()
                {
                    EasingIn = Easing.BounceIn,
                    EasingOut = Easing.CubicOut,
                    PositionIn = MoveAnimationOptions.Top,
                    PositionOut = MoveAnimationOptions.Bottom
                },
                CloseWhenBackgroundIsClicked = true
            };

            await PopupNavigation.PushAsync(page);
        }

        /// <summary>
        /// Use this overload, with named or extra arguments, to show the title or an icon.
        /// </summary>
        public async Task CallControlToastMessagePopUp(string titleMessage, string message, TypesMessage typesMessage, bool isVisibleTitle = false, bool IsVisibleIcon = false, ImageSource iconTitle = null)
        {
            var page = new PopUpToastMessage(titleMessage, message, typesMessage, isVisibleTitle, IsVisibleIcon, iconTitle)
            {
                Animation = new ScaleAnimation()
                {
                    EasingIn = Easing.BounceIn,
                    EasingOut = Easing.CubicOut,
                    PositionIn = MoveAnimationOptions.Top,
                    PositionOut = MoveAnimationOptions.Bottom
                },
                CloseWhenBackgroundIsClicked = true
            };

            await PopupNavigation.PushAsync(page);
        }

    }
}
