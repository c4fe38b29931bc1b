/*
 * Runs a home-screen popup that closes itself after a configured number of seconds or when the
 * user selects or dismisses it. The constructor loads the cached authenticated profile, stores the
 * popup configuration and starts a one-second timer that pops the popup stack once DurationTime
 * seconds have passed. Selecting records a traceability entry with flag 1 for the OwnerUser
 * matched by document number. It then either opens an external URL, when NavigationView contains
 * "=", or resolves a page and makes it the app's root. Closing records flag 0, and both actions
 * pop the popup stack in a finally block.
 */
using Acr.UserDialogs;
using BilleteraMovil.Helpers.Utilities;
using BilleteraMovil.Helpers.Utilities.Cache;
using BilleteraMovil.Helpers.Utilities.CoreWallet;
using BilleteraMovil.Models.BindingObject;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table;
using Device = Xamarin.Forms.Device;
using Plugin.DeviceInfo;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BilleteraMovil.ViewModels.Home
{
    /// <summary>
    /// Popup del home
    /// </summary>
    public class HomePopupViewModel : BaseViewModel
    {
        #region VARIABLES

        /// <summary>
        /// _configurationPopup
        /// </summary>
        private ConfigurationPopup _configurationPopup;

        /// <summary>
        /// Variable que contiene el perfil de usuario
        /// </summary>
        public Models.Core.User.UserProfile _userProfile { get; set; }

        /// <summary>
        /// Obtiene el perfil de usuario
        /// </summary>
        public Models.Core.User.UserProfile UserProfile
        {
            get => _userProfile;
            set
            {
                _userProfile = value;
                OnPropertyChanged(nameof(UserProfile));
            }
        }

        /// <summary>
        /// ConfigurationPopup
        /// </summary>
        public ConfigurationPopup ConfigurationPopup
        {
            get => _configurationPopup;
            set
            {
                _configurationPopup = value;
                OnPropertyChanged(nameof(ConfigurationPopup));
            }
        }

        #endregion VARIABLES

        #region CONSTRUCTORS

        /// <summary>
        /// HomePopupViewModel
        /// </summary>
        /// <param name="configurationPopup"></param>
        public HomePopupViewModel(ConfigurationPopup configurationPopup)
        {
            // Assigned through the backing property, so no PropertyChanged notification is raised
            // during construction.
            _userProfile = UtilitiesCachedData.GetAuthenticatedUserProfile();
            this.ConfigurationPopup = configurationPopup;

            TimeHidePopup();
        }

        #endregion CONSTRUCTORS

        #region METODOS

        /// <summary>
        /// Time ocultar popup
        /// </summary>
        private void TimeHidePopup()
        {
            // Captured by the timer callback, so the count persists across ticks.
            int secondElapsed = 0;
            // Each tick returns true to keep the timer running or false to stop it. With
            // DurationTime 5, the fifth tick reaches 5, pops and stops; a DurationTime of 0 or
            // less pops on the first tick.
            Device.StartTimer(new TimeSpan(0, 0, 1), () =>
            {
                try
                {
                    secondElapsed += 1;
                    if (secondElapsed >= ConfigurationPopup.DurationTime)
                    {
                        // Popping is skipped when the popup stack is already empty, for example
                        // after the user closed it through one of the actions.
                        if (PopupNavigation.Instance.PopupStack.Any())
                        {
                            PopupNavigation.Instance?.PopAsync();
                        }

                        return false;
                    }

                    return true;
                }
                catch (Exception)
                {
                    // Any exception stops the timer without popping.
                    return false;
                }
            });
        }

        /// <summary>
        /// Evento para abrir el popup
        /// </summary>
        /// <param name="configurationPopup"></param>
        /// <returns></returns>
        public async Task ActionEvent_SelectedPopup(ConfigurationPopup configurationPopup)
        {
            try
            {                
                // A null result, including when the lookup itself failed, skips the traceability
                // call.
                OwnerUser ownerUser = GetOwnerUserBd();
                if (ownerUser != null)
                {
                    // Passes 1 here and 0 in ActionEvent_ClosePopup, which is how selection is
                    // distinguished from closing.
                    UtilitiesCoreWallet.TraceabilityBanners(configurationPopup.OwnerObjectId,
                                                            Convert.ToInt32(ownerUser.Id),
                                                            1);
                }

                // For "url=abc", Split gives ["url", "abc"] and "abc" is used as the OwnerUrl Id.
                // Text after a second "=" is dropped. A null NavigationView throws here, and the
                // finally block still pops the popup.
                if (configurationPopup.NavigationView.Contains("="))
                {
                    OpenWebBrowser(configurationPopup.NavigationView.Split("=")[1]);
                    return;
                }

                // Both values are stored in CachedData before the navigation view is resolved to a
                // page.
                CachedData.OptionSelected = configurationPopup.SelectedItemId;
                CachedData.OptionSurveyNavigationView = configurationPopup.SurveyNavigationView;

                Page page = WalletNavigation.WalletNavigationServices(configurationPopup.NavigationView);

                if (page != null)
                {
                    // Replaces the whole root page, so the previous navigation stack is discarded
                    // rather than pushed onto.
                    Application.Current.MainPage = new NavigationPage(page)
                    {
                        BarBackgroundColor = Color.FromHex("#ff6600"),
                        BarTextColor = Color.FromHex("#ffffff"),
                    };

                    return;
                }

                // Reached only when NavigationView has no "=" and the navigation service returns
                // no page.
                ShowMessageInApp($"El flujo de navegación '{configurationPopup.NavigationView}', no esta definido.", TypesMessage.Info, "¡Algo salió mal!");
            }
            catch (Exception)
            {
                // ignored
            }

            finally
            {
                // Runs after the returns and after a caught exception alike, so the popup is
                // popped on every path.
                PopupNavigation.Instance?.PopAsync();
            }
        }

        /// <summary>
        /// Cierra el popup
        /// </summary>
        public void ActionEvent_ClosePopup(ConfigurationPopup configurationPopup)
        {
            try
            {                
                OwnerUser ownerUser = GetOwnerUserBd();
                if (ownerUser != null)
                {
                    UtilitiesCoreWallet.TraceabilityBanners(configurationPopup.OwnerObjectId,
                                                            Convert.ToInt32(ownerUser.Id),
                                                            0);
                }
            }
            catch (Exception)
            {
                // ignored
            }

            finally
            {
                // Popping happens even when the traceability call fails.
                PopupNavigation.Instance?.PopAsync();
            }
        }

        /// <summary>
        /// Obtener de la BD la fila del OwnerUser
        /// </summary>
        /// <returns></returns>
        private OwnerUser GetOwnerUserBd()
        {
            try
            {
                // Matches on the profile's DocumentNumber; a null UserProfile throws, is caught,
                // and the method returns null.
                OwnerUser ownerUser = App.BDSQLite.GetTableInfo<OwnerUser>().Find(ou => ou.DocumentNumber == UserProfile.DocumentNumber);
                if (ownerUser != null)
                {
                    return ownerUser;
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return null;
        }

        /// <summary>
        /// Metodo para abrir el browser por defecto
        /// </summary>
        /// <param name="idURL"></param>
        private async Task OpenWebBrowser(string idURL)
        {
            try
            {
                if (!string.IsNullOrEmpty(idURL))
                {
                    // The id from the navigation view is matched against OwnerUrl.Id; an empty id
                    // or a row without a Url opens nothing.
                    OwnerUrl ownerUrl = App.BDSQLite.GetTableInfo<OwnerUrl>().Find(x => x.Id == idURL);

                    if (ownerUrl != null && !string.IsNullOrEmpty(ownerUrl.Url))
                    {
                        // iOS hands the URI to Launcher, while other platforms use Browser with
                        // SystemPreferred mode.
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            await Launcher.OpenAsync(new Uri(ownerUrl.Url));
                        }
                        else
                        {
                            await Browser.OpenAsync(new Uri(ownerUrl.Url), BrowserLaunchMode.SystemPreferred);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        #endregion METODOS
    }
}
