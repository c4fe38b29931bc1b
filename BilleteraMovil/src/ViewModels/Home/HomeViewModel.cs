/*
 * Builds the home screen's view state from configuration read from the local SQLite store: banner
 * items go into CarouselViews, home sections and their options go into SectionsCollection, and an
 * optional pop-up banner can be opened. The constructor runs LoadViewControls, which loads
 * banners, then sections, then the pop-up. The pop-up step reads both collections, so it must come
 * last, and the banner step resets SectionsCollection before LoadSections rebuilds it. Taps on
 * options, banner buttons and banner swipes all go through NavigationViewByItemSelected. That
 * method writes CachedData.OptionSelected and then either opens the "see more" pop-up or replaces
 * Application.Current.MainPage.
 */
using BilleteraMovil.Enumerators;
using BilleteraMovil.Helpers.Utilities.Cache;
using BilleteraMovil.Helpers.Utilities.CoreWallet;
using BilleteraMovil.Models.BindingObject;
using BilleteraMovil.Models.Core.User;
using UserProfile = BilleteraMovil.Models.Core.User.UserProfile;
using BilleteraMovil.Views.Home;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.Net.Mobile.Wallet.Core.Entities.System;
using Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls;
using Telnotor.Net.Mobile.Wallet.Core.Utilities.Task;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using AdministratorPopUpNavegation = Telnotor.AppMovil.CoreWallet.Controls.PopUp.AdministratorPopUpNavegation;
using UtilitiesCachedData = BilleteraMovil.Helpers.Utilities.UtilitiesCachedData;
using Xamarin.Forms;

namespace BilleteraMovil.ViewModels.Home
{
    public class HomeViewModel : BaseHomeViewModel
    {
        #region Properties
        /// <summary>
        /// Public backing property: assigning it directly, as LoadViewControls does, raises no
        /// change notification for UserProfile.
        /// </summary>
        public UserProfile _userProfile { get; set; }
        public UserProfile UserProfile
        {
            get => _userProfile;
            set
            {
                _userProfile = value;
                OnPropertyChanged(nameof(UserProfile));
            }
        }

        private ObservableCollection<Banner> _carouselViews;

        #endregion

        #region Collections
        /// <summary>
        /// Plain auto-property, so replacing the collection raises no property-change notification,
        /// unlike CarouselViews and UserProfile; GetBannerProperties and LoadSections both replace
        /// it.
        /// </summary>
        public ObservableCollection<Models.BindingObject.Sections> SectionsCollection { get; set; }

        public ObservableCollection<Banner> CarouselViews
        {
            get
            {
                return _carouselViews;
            }
            set
            {
                _carouselViews = value;
                OnPropertyChanged(nameof(CarouselViews));
            }
        }

        #endregion

        #region Commands 

        public ICommand TapGestureRecognizer_SelectedOption
        {
            get;
            private set;
        }

        /// <summary>
        /// Set Commands 
        /// </summary>
        public ICommand OnClickButtonBannerCommand => new Command<Banner>(async (Banner banner) => await OnClickButtonBanner(banner));

        /// <summary>
        /// Set Commands 
        /// </summary>
        public ICommand SelectItemBannerCommand => new Command<Banner>(async (Banner banner) => await SelectedItemBanner(banner));

        #endregion

        /// <summary>
        /// Establece la visibilidad del banner
        /// </summary>
        public bool IsVisibleBanner { get; private set; } = true;

        #region Constructor

        /// <summary>
        /// Constructor 
        /// </summary>
        public HomeViewModel()
        {
            // Item taps from the section lists arrive here as object and are routed only when they
            // are an Item.
            TapGestureRecognizer_SelectedOption = new Command<object>(ActionEvent_SelectedOption);

            // Not awaited: the async body runs synchronously up to its first await, and the only
            // await is in its catch block, so loading finishes before the next line unless an
            // exception is thrown.
            LoadViewControls();

            // Reset after loading, so the survey navigation option starts empty for this view.
            CachedData.OptionSurveyNavigationView = string.Empty;
        }

        #endregion

        #region Methods 

        /// <summary>
        /// Open a pop-up window when the view is initialized, if a key and / or Banner pop-up 
        /// with a navigation attribute has been entered. The user will be redirected to the
        /// desired page by clicking the indicated button.
        /// </summary>
        private void OpenHomePopUp()
        {
            // Any exception while reading configuration or building the pop-up is swallowed and no
            // pop-up is shown.
            try
            {
                var _popupDataResult = GetPopupProperties();

                // A null result makes the whole expression null, and the match fails, so no pop-up
                // opens; otherwise Enabled must equal "1" or "true" in any casing, for example
                // "TRUE" is lowered to "true" and matches.
                if (new string[] { "1", "true" }.Contains(_popupDataResult?.Enabled.ToLower(), StringComparer.OrdinalIgnoreCase))
                {
                    var _popup = new HomePopup(_popupDataResult)
                    {
                        Animation = new Rg.Plugins.Popup.Animations.ScaleAnimation
                        {
                            PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Top,
                            PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Bottom,
                            EasingIn = Easing.BounceIn,
                            EasingOut = Easing.CubicOut
                        },
                        CloseWhenBackgroundIsClicked = true
                    };
                    // The push task is discarded, so the pop-up opens without blocking view-model
                    // construction.
                    _ = PopupNavigation.Instance.PushAsync(_popup);
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Get the information used to create the Pop-Up Banner
        /// </summary>
        private ConfigurationPopup GetPopupProperties()
        {
            // Stays null unless an enabled configuration entry is found; the catch returns
            // whatever has been assigned by the time of failure.
            ConfigurationPopup _popupDataResult = null;
            try
            {
                // The wallet id is looked up by the BannerPopUpSection control name, and that id
                // selects the configured property nodes.
                int _walletId = App.BDSQLite.SelectWalletIdByControlNameProperty(NameObjectInBD.BannerPopUpSection.ToString());
                List<Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls.Node> _ownersObjectsControlsPropertiesResult =
                    App.BDSQLite.SelectOwnersObjectsControlsProperties(_walletId);
                if (_ownersObjectsControlsPropertiesResult != null && _ownersObjectsControlsPropertiesResult.Any())
                {
                    var _optionsListConfiguration = TaskGeneralData.CreateModelWithObjectsControlsProperties<ConfigurationPopup>(_ownersObjectsControlsPropertiesResult).ToList();
                    if (_optionsListConfiguration.Count > 0)
                    {
                        // Takes the first entry whose Enabled is "true" in any casing or exactly
                        // "1"; if none matches, the following member access throws and the catch
                        // returns null.
                        _popupDataResult = _optionsListConfiguration.Find(x => x.Enabled.ToLower() == "true" || x.Enabled == "1");

                        // Without both a button label and a navigation target, the action button
                        // is hidden by setting ShowActionButton to "0".
                        if (string.IsNullOrEmpty(_popupDataResult.DescriptionActionButton) || string.IsNullOrEmpty(_popupDataResult.NavigationView))
                        {
                            _popupDataResult.ShowActionButton = "0";
                        }
                        // A pop-up with no image is marked disabled, which makes the Enabled check
                        // in OpenHomePopUp reject it.
                        if (_popupDataResult.ImageDescription == null)
                        {
                            _popupDataResult.Enabled = "false";
                        }
                        // The owner object id comes from the first property of the first node,
                        // whichever entry was matched above.
                        _popupDataResult.OwnerObjectId = _ownersObjectsControlsPropertiesResult[0].Properties[0].OwnerObject;
                        // Depends on SectionsCollection and CarouselViews already being loaded,
                        // which is why OpenHomePopUp runs after the banner and section loads.
                        _popupDataResult.SurveyNavigationView = GetOptionSurveyNavigationView(_popupDataResult.NavigationView, SectionsCollection.ToList(), CarouselViews);
                    }
                }
            }
            catch (Exception)
            {
                return _popupDataResult;
            }
            return _popupDataResult;
        }

        /// <summary>
        /// Action event performed according to selected item.
        /// </summary>
        /// <param name="option"></param>
        private void ActionEvent_SelectedOption(object option)
        {
            // Other tap parameter types are ignored.
            if (option is Item item)
            {
                NavigationViewByItemSelected(item, NameObjectInBD.HomeSectios);
            }
        }

        /// <summary>
        /// Loads the information to build the HomeView
        /// </summary>
        private void LoadSections()
        {
            try
            {
                string _messageView = string.Empty;
                // Starts from an empty collection so that ManageSetions can append one entry per
                // configured section.
                SectionsCollection = new ObservableCollection<Models.BindingObject.Sections>();
                int _walletId = App.BDSQLite.SelectWalletIdByControlNameProperty(NameObjectInBD.HomeSectios.ToString());
                var _ownersObjectsControlsPropertiesResult = App.BDSQLite.SelectOwnersObjectsControlsProperties(_walletId);
                if (_ownersObjectsControlsPropertiesResult != null && _ownersObjectsControlsPropertiesResult.Any())
                {
                    // A non-empty return value is an error text to show, for example when no
                    // sections could be built from the nodes.
                    _messageView = ManageSetions(_ownersObjectsControlsPropertiesResult);
                }

                if (SectionsCollection == null)
                {
                    _messageView = "No se encontraron secciones configuradas";
                }
                else
                {
                    // Se ordenan las secciones 
                    SectionsCollection = new ObservableCollection<Models.BindingObject.Sections>(SectionsCollection.OrderBy(x => x.Section.Order));
                }

                // Only one message is shown, and only when an error text was produced.
                if (!string.IsNullOrEmpty(_messageView))
                {
                    ShowMessageInApp(_messageView, TypesMessage.Error, "¡Algo salió mal!");
                }
            }
            catch (Exception exception)
            {
                // The loading pop-up is closed before the error message is shown, and both run off
                // the calling thread through Task.Run.
                Task.Run(() =>
                {
                    AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                    ShowMessageInApp(exception.Message, TypesMessage.Error, "¡Algo salió mal!");
                });
            }
        }

        /// <summary>
        /// Builds the home sections with their options from the configured nodes.
        /// </summary>
        /// <param name="ownersObjectsControlsProperties"></param>
        private string ManageSetions(List<Node> ownersObjectsControlsProperties)
        {
            //Se convierten los Nodes en el Objeto que esta definifo en el Cliente
            List<Section> _sections = TaskGeneralData.CreateModelWithObjectsControlsProperties<Section>(ownersObjectsControlsProperties).ToList();
            // Sections are ordered by Order before processing, so they are appended to
            // SectionsCollection in that order.
            _sections = _sections.OrderBy(x => x.Order).ToList();
            if (!_sections.Any())
            {
                return "No se encontraron secciones configuradas";
            }

            // Each section is handled independently: an exception ends only that lambda call, so
            // the failing section is skipped and the rest are still added.
            _sections.ForEach(section =>
            {
                try
                {
                    //Consultar las opciones configuradas en la sección          
                    List<OptionsSection> _listOptions = GetOptionSection(ownersObjectsControlsProperties, section);

                    string _imageSourceHome = section.ImageSource;
                    // The image source is passed by ref so that SetImageType can rewrite it
                    // according to TypeImageSource, and the result is written back to the section.
                    SetImageType(ref _imageSourceHome, section.TypeImageSource);
                    section.ImageSource = _imageSourceHome;

                    // Each binding entry carries two lists: the items shown on the home screen and
                    // the overflow items shown by the see-more pop-up.
                    Models.BindingObject.Sections _itemsCollection = new Models.BindingObject.Sections
                    {
                        Section = section,
                        SectionHomeElements = new ObservableCollection<Item>(),
                        SectionMoreElements = new ObservableCollection<Item>()
                    };

                    // The options are sorted again by Order before splitting, so the home and
                    // overflow lists keep the configured order.
                    ManageSetion(_listOptions.OrderBy(x => x.Order).ToList(), section, _itemsCollection);

                    // Se ingresa a la colección de objetos que se muestra en Home.xaml
                    SectionsCollection.Add(_itemsCollection);
                }
                catch (Exception)
                {
                    return;
                }
            });

            // An empty string tells LoadSections that no error message is needed.
            return string.Empty;
        }

        /// <summary>
        /// Manage the configuration attribute indicates the maximum number of elements for a section in home, 
        /// if the value is exceeded only shows the option to see more options.
        /// </summary>
        /// <param name="optionSection"></param>
        /// <param name="section"></param>
        /// <param name="itemCollection"></param>
        private static void ManageSetion(List<OptionsSection> optionSection, Section section, Models.BindingObject.Sections itemCollection)
        {
            // This is a 1-based position of the current option, compared against MaxElements.
            // Example with MaxElements 3 and five options: options 1 to 3 go to the home list. At
            // option 4 the home count is 3, so a see-more item is added to the home list, then
            // option 4 goes to the overflow list. At option 5 the home count is 4, so it only goes
            // to the overflow list.
            int _countItem = 1;
            foreach (OptionsSection item in optionSection)
            {
                try
                {
                    // Options within the limit go only to the home list; they are not copied into
                    // the overflow list.
                    if (_countItem <= section.MaxElements)
                    {
                        // Var: itemCollection.SectionHomeElements, contendra los primeros elementos que se visulizaran en el Home,
                        //  esto depende del valor numérico "MaxElements" definido en la configuración de la sección.
                        itemCollection.SectionHomeElements.Add(Convert_ToItem(item));
                    }
                    else
                    {
                        // The see-more item is added once, just when the home list first reaches
                        // MaxElements. After that, the extra entry makes the count differ, and no
                        // second one is added.
                        if (itemCollection.SectionHomeElements.Count == section.MaxElements)
                        {
                            string _imageSourceMoreOptions = section.ImageSourceMoreOptions;
                            SetImageType(ref _imageSourceMoreOptions, section.TypeImageSourceMoreOptions);
                            section.ImageSourceMoreOptions = _imageSourceMoreOptions;

                            //Se carga la opcion ver mas opciones, esta opcion siempre se cargaran a partir de la posicion MaxElements definida
                            itemCollection.SectionHomeElements.Add(new Item
                            {
                                IsVisible = false,
                                IsVisibleSeeMoreOptions = true,
                                IconSize = section.IconSizeMoreOptions,
                                ImageSource = section.ImageSourceMoreOptions,
                                IconColor = section.IconColorMoreOptions,
                                NameShow = Format_ItemHome(section.LabelMoreOptions),
                                NavigationView = string.Format("NavigationView/AllOption/{0}", section.Id),
                                Order = 1000
                            });
                        }

                        // Var: itemCollection.SectionMoreElements, Contendra el resto de elementos que se han configurado sin importar su cantidad,
                        // Estos se visualizaran en el PopUp CarouselItems.xaml debido a que el usuario ha deseado ver más opciones.
                        itemCollection.SectionMoreElements.Add(Convert_ToItem(item));
                    }
                    // The counter is inside the try, so an option whose conversion throws is
                    // skipped and does not take a position.
                    _countItem++;
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// Obtiene las opciones configuradas en la sección
        /// </summary>
        private static List<OptionsSection> GetOptionSection(List<Node> ownersObjectsControlsProperties, Section section)
        {
            // Finds the node whose "Id" property equals the section's Id as text, and takes its
            // child nodes as the section's options.
            Node childNodes = ownersObjectsControlsProperties.Find(s => s.Properties.Find(a => a.Name == "Id" && a.Value == section.Id.ToString()) != null);
            if (childNodes == null)
            {
                // A section with no matching node gets no options rather than an error.
                return new List<OptionsSection>();
            }
            // The child nodes are converted to OptionsSection models and ordered by Order.
            return TaskGeneralData.CreateModelWithObjectsControlsProperties<OptionsSection>(childNodes.ChildNodes.ToList()).ToList().OrderBy(s => s.Order).ToList();
        }

        /// <summary>
        /// Open PopUp See More Options
        /// </summary>
        private void OpenPopUp_SeeMoreOptions(int sectionId)
        {
            // Passes the Sections entry whose Id matches, or null when none does, to the pop-up;
            // the pop-up enters and leaves from the bottom and closes when the background is
            // tapped.
            var _popup = new ModelPopUp(SectionsCollection.FirstOrDefault(x => x.Section.Id == sectionId))
            {
                Animation = new Rg.Plugins.Popup.Animations.ScaleAnimation
                {
                    PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Bottom,
                    PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Bottom,
                    EasingIn = Easing.BounceIn,
                    EasingOut = Easing.CubicOut
                },
                CloseWhenBackgroundIsClicked = true
            };
            // The push task is discarded, so navigation returns at once.
            _ = PopupNavigation.Instance.PushAsync(_popup);
        }

        /// <summary>
        /// Loads the configured banners into CarouselViews
        /// </summary>
        private void GetBannerProperties()
        {
            // Banner
            try
            {
                // SectionsCollection is reset here as well; LoadSections, called next, replaces it
                // again.
                SectionsCollection = new ObservableCollection<Models.BindingObject.Sections>();
                int _walletId = App.BDSQLite.SelectWalletIdByControlNameProperty(NameObjectInBD.HomeItemsBanners.ToString());
                var _ownersObjectsControlsPropertiesResult = App.BDSQLite.SelectOwnersObjectsControlsProperties(_walletId);
                if (_ownersObjectsControlsPropertiesResult != null && _ownersObjectsControlsPropertiesResult.Any())
                {
                    // Banner
                    //Se convierten los Nodes en el Objeto que esta definifo en el Cliente
                    List<Banner> _sections = TaskGeneralData.CreateModelWithObjectsControlsProperties<Banner>(_ownersObjectsControlsPropertiesResult).ToList();
                    // Banners are shown in ascending Id order.
                    CarouselViews = new ObservableCollection<Banner>(_sections.OrderBy(x => x.Id).ToList());
                    // The banner area is visible only when at least one banner was built. When the
                    // store returns no nodes, IsVisibleBanner keeps its current value, which is
                    // true initially.
                    if (CarouselViews?.Count > 0)
                    {
                        IsVisibleBanner = true;
                    }
                    else
                    {
                        IsVisibleBanner = false;
                    }
                }
            }
            catch (Exception)
            {
                // Any failure while loading banners hides the banner area.
                IsVisibleBanner = false;
            }
        }

        /// <summary>
        /// Event OnClick Button
        /// </summary>
        private async Task OnClickButtonBanner(Banner obj)
        {
            // Navigation and tracing are in separate try blocks, so a navigation failure does not
            // stop the trace call.
            try
            {
                // Only banners of type NavegationButton navigate when their button is clicked.
                if (obj.TypeItemBanner == Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators.EnumTypeItemBanner.NavegationButton)
                {
                    NavigationViewByItemSelected(obj, NameObjectInBD.HomeItemsBanners);
                }
            }
            catch (Exception)
            { }

            // Trace data Banner
            try
            {
                // The trace runs for every clicked banner, whatever its type, but only when an
                // OwnerUser row matches the profile's document number.
                var _ownersList = App.BDSQLite.GetTableInfo<Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table.OwnerUser>();
                var _currentOwner = _ownersList.Find(ou => ou.DocumentNumber == UserProfile.DocumentNumber);
                if (_currentOwner != null)
                {
                    // Records the banner interaction with the banner's owner object id and the
                    // owner's Id converted to int.
                    await UtilitiesCoreWallet.TraceabilityBanners(obj.OwnerObjectId, Convert.ToInt32(_currentOwner.Id), 1);
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Event Select Item
        /// </summary>
        private async Task SelectedItemBanner(Banner obj)
        {
            // Navegacion del Banner se realiza con desplazamiento por el Banner, esta configuración
            // es enviada desde AT
            try
            {
                // Swipe selection navigates only for banners of type NavegationViewBanner.
                if (obj.TypeItemBanner == Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators.EnumTypeItemBanner.NavegationViewBanner)
                {
                    NavigationViewByItemSelected(obj, NameObjectInBD.HomeItemsBanners);
                }
            }
            catch (Exception)
            { }

            try
            {
                // Unlike OnClickButtonBanner, tracing here is limited to the same banner type that
                // navigates.
                if (obj.TypeItemBanner == Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators.EnumTypeItemBanner.NavegationViewBanner)
                {
                    var _ownersList = App.BDSQLite.GetTableInfo<Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table.OwnerUser>();
                    var _currentOwner = _ownersList.Find(ou => ou.DocumentNumber == UserProfile.DocumentNumber);
                    if (_currentOwner != null)
                    {
                        await UtilitiesCoreWallet.TraceabilityBanners(obj.OwnerObjectId, Convert.ToInt32(_currentOwner.Id), 1);
                    }
                }
            }
            catch (Exception)
            { }

        }

        /// <summary>
        /// Event navigation page by option selected 
        /// </summary>
        /// <param name="option"></param>
        private void NavigationViewByItemSelected(object option, NameObjectInBD itemType)
        {
            try
            {
                // Stays empty when itemType matches no case, which then leads to the "not defined"
                // message path.
                string _navegationViewAction = string.Empty;
                // The option is cast according to itemType, and its SelectedItemId is stored in
                // CachedData.OptionSelected before any navigation.
                switch (itemType)
                {
                    case NameObjectInBD.HomeItemsBanners:
                        Banner banner = (Banner)option;
                        _navegationViewAction = banner.NavigationView;
                        CachedData.OptionSelected = banner.SelectedItemId;
                        break;
                    case NameObjectInBD.HomeSectios:
                        Item item = (Item)option;
                        _navegationViewAction = item.NavigationView;
                        CachedData.OptionSelected = item.SelectedItemId;
                        break;
                    case NameObjectInBD.BannerPopUpSection:
                        ConfigurationPopup configurationPopup = (ConfigurationPopup)option;
                        _navegationViewAction = configurationPopup.NavigationView;
                        CachedData.OptionSelected = configurationPopup.SelectedItemId;
                        break;
                    default:
                        break;
                }

                // The survey navigation option is prepared only for real page targets, not for the
                // see-more marker.
                if (!_navegationViewAction.Contains(value: "NavigationView/AllOption/"))
                {
                    ManageSurveyNavigationViewOption(_navegationViewAction, SectionsCollection.ToList(), CarouselViews);
                }
                // For example, "NavigationView/AllOption/7" becomes "7", which opens the see-more
                // pop-up for section 7; text that does not parse leaves sectionId at 0.
                if (_navegationViewAction.Contains(value: "NavigationView/AllOption/"))
                {
                    _navegationViewAction = _navegationViewAction.Replace("NavigationView/AllOption/", string.Empty);
                    int.TryParse(_navegationViewAction, out int sectionId);
                    OpenPopUp_SeeMoreOptions(sectionId);
                }
                else
                {
                    // Página de navegación
                    var _retorno = GetPageFromNavegationView(_navegationViewAction, false, false);

                    // The navigation view returned by the lookup is used from here on, including
                    // in the error message.
                    _navegationViewAction = _retorno.NavegationView;
                    if (_retorno.Page != null)
                    {
                        // The resolved page replaces the whole main page inside a new
                        // NavigationPage, so the home view is not kept on a back stack.
                        Application.Current.MainPage = new NavigationPage(_retorno.Page) { BarBackgroundColor = Color.FromHex("#ff6600"), BarTextColor = Color.FromHex("#ffffff") };
                    }
                    else
                    {
                        ShowMessageInApp("El flujo de navegación '" + _navegationViewAction + "', no esta definido.", TypesMessage.Error, "¡Algo salió mal!");
                    }
                }
            }
            catch (Exception ex)
            {
                // Only exceptions carrying this specific product-query message are shown to the
                // user; all others are dropped silently.
                if (ex.Message.Contains("Ha existido un error al consultar tu producto."))
                {
                    Task.Run(() =>
                    {
                        AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                        ShowMessageInApp(ex.Message, TypesMessage.Error, "¡Algo salió mal!");
                    });
                }
            }
        }

        /// <summary>
        /// Get Information properties configurated in node configuration Tablet.
        /// </summary>
        private async Task LoadViewControls()
        {
            try
            {
                // The cached authenticated profile is needed later to match the current owner when
                // banner interactions are traced.
                _userProfile = UtilitiesCachedData.GetAuthenticatedUserProfile();

                // Se obtienen las Properiedades – Configuración de Banner; se guarda en CarouselViews
                GetBannerProperties();

                //Se consultan en la tabla NodeValue las secciones y las opciones configuradas
                LoadSections();

                // Metodo que carga y recibe el objeto de fabrica para utilizar el PopUp
                OpenHomePopUp();
            }
            catch (Exception exception)
            {
                // On failure, the loading pop-up is closed first. The error is then wrapped in an
                // AppNotificationException that carries the source and the user-facing texts.
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                Telnotor.Net.Mobile.Wallet.Core.Entities.Exception.AppNotificationException AppException = new Telnotor.Net.Mobile.Wallet.Core.Entities.Exception.AppNotificationException(exception.Message, exception)
                {
                    Source = "HomeViewModel() => LoadViewControls();",
                    DatabaseMessage = "¡Error! Han surgido fallas al intentar cargar los controles de la vista, por favor intente nuevamente.",
                    Observations = "Han surgido fallas al intentar cargar los controles de la vista, por favor intente nuevamente."
                };

                // The exception is traced on the main thread with the loading indicator hidden.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    await TraceException(AppException, HideLoading: true);
                });
            }
        }

        #endregion Methods 
    }
}
