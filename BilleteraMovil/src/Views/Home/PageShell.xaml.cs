/*
 * Builds the app's Shell footer tab bar. On construction it registers the recharge navigation
 * routes, then loads footer tabs from configuration stored in the local SQLite database, falling
 * back to two fixed tabs, home and profile, when none are configured. Each configured tab gets a
 * Material font icon and a page resolved from its navigation view, and is kept in a list. When the
 * selected tab changes, a handler looks that tab up by title and writes its survey view and option
 * id into CachedData. The handler is attached only when configured tabs load, so the default tabs
 * update no cache.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BilleteraMovil.Enumerators;
using BilleteraMovil.Helpers.Utilities.Cache;
using BilleteraMovil.ViewModels;
using Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls;
using Telnotor.Net.Mobile.Wallet.Core.Utilities.Task;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views.Home
{
    /// <inheritdoc />
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageShell : Shell
    {
        private const string _fontFamily = "MaterialFontFamily";
        /// <summary>
        /// Configured tab models, kept in the same order as the Tab items added to
        /// TabbarMenufooter; the selection handler finds entries here by title.
        /// </summary>
        readonly List<Tabbar> tabMenuFooter = new List<Tabbar>();
        /// <summary>
        /// INicializa las variables del PageShell
        /// </summary>
        public PageShell()
        {
            InitializeComponent();
            RegisterRoutes();
            LoadTabMenuFooter();
            // Placed after LoadTabMenuFooter, so it overrides any survey view the selection
            // handler wrote while tabs were being added.
            CachedData.OptionSurveyNavigationView = string.Empty;
        }

        /// <summary>
        /// Metodo para registrar rutas de navegacion
        /// </summary>
        private void RegisterRoutes()
        {
            var routes = new Dictionary<string, System.Type>()
            {
                { "Recargas", typeof(Views._2_HomeNavigation.PageOptions.Recharge.PageMainRecharge) },
                { "Recargas/Telefono", typeof(Views._2_HomeNavigation.PageOptions.Recharge.PhoneRecharge.PagePhoneRecharge) }
            };
            foreach (var item in routes)
            {
                Routing.RegisterRoute(item.Key, item.Value);
            }
        }

        /// <summary>
        /// Evento la propiedad de la seccion del shell seleccionado
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TabbarMenufooter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only CurrentItem changes matter; every other property notification from the tab bar
            // is ignored.
            if (e.PropertyName.Equals("CurrentItem"))
            {
                var itemSelected = TabbarMenufooter.CurrentItem;
                // Matching is by Title, not position, so two tabs sharing a title both resolve to
                // the first one in the list.
                var tabsQuery = tabMenuFooter.Where(tab => tab.Title.Equals(itemSelected.Title)).ToList();
                if (tabsQuery.Any())
                {
                    var tab = tabsQuery.FirstOrDefault();
                    if (tab != null)
                    {
                        CachedData.OptionSurveyNavigationView = tab.SurveyNavigationView;
                        // The home and profile views leave CachedData.OptionSelected unchanged;
                        // any other tab records its OptionId. Selecting a tab whose view is
                        // "NavigationView/Home" therefore updates only the survey view.
                        if (!tab.NavigationView.Equals("NavigationView/Home") && !tab.NavigationView.Equals("NavigationView/Home/Profile"))
                        {
                            CachedData.OptionSelected = tab.OptionId;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Carga los tabs configurados en la base de datos, o los tabs por defecto si no hay
        /// </summary>
        private void LoadTabMenuFooter()
        {
            // A wallet id of 0 means no footer configuration exists, and the property query is
            // skipped.
            int walletId = App.BDSQLite.SelectWalletIdByControlNameProperty(NameObjectInBD.HomeTabMenuFooter.ToString());
            var tabs = walletId == 0 ? null : TaskGeneralData.CreateModelWithObjectsControlsProperties<Tabbar>(App.BDSQLite.SelectOwnersObjectsControlsProperties(walletId));
            // Covers both a missing configuration and one that yields no tabs; the early return
            // also leaves the selection handler unsubscribed.
            if (tabs == null || !tabs.Any())
            {
                LoadTabsDefault();
                return;
            }

            // Tabs are added in ascending Order, so tabs with orders 3, 1, 2 appear as 1, 2, 3,
            // and tabMenuFooter keeps that same order.
            foreach (var tabbar in tabs.OrderBy(t => t.Order))
            {
                string glyph = tabbar.Icontab;
                // The glyph is passed by ref, so SetImageType may rewrite it for the Material
                // Design image type before it becomes the icon.
                BaseViewModel.SetImageType(ref glyph, Models.BindingObject.Item.TypeImageInBD.MaterialDesing.ToString());
                Tab tab = new Tab
                {
                    Title = tabbar.Title,
                    Icon = new FontImageSource { FontFamily = _fontFamily, Glyph = glyph }
                };
                // Each tab holds a single ShellContent whose page is resolved from the tab's
                // NavigationView.
                tab.Items.Add(new ShellContent { Content = BaseViewModel.GetPageFromNavegationView(tabbar.NavigationView).Page });
                tabMenuFooter.Add(tabbar);
                TabbarMenufooter.Items.Add(tab);
            }
            TabbarMenufooter.PropertyChanged += TabbarMenufooter_PropertyChanged;
        }

        /// <summary>
        /// Carga los tabs por defecto
        /// </summary>
        private void LoadTabsDefault()
        {
            // The default tabs use the same two navigation views that the selection handler
            // excludes from updating OptionSelected.
            Tab tab_home = new Tab
            {
                Title = "Inicio",
                Icon = new FontImageSource
                {
                    FontFamily = _fontFamily,
                    Glyph = "\udb85\uddff"
                }
            };
            var shellcontent_home = new ShellContent()
            {
                Content = ViewModels.WalletNavigation.WalletNavigationServices("NavigationView/Home", "", false, false)
            };
            tab_home.Items.Add(shellcontent_home);

            Tab tab_Profile = new Tab
            {
                Title = "Mi Perfil",
                Icon = new FontImageSource
                {
                    FontFamily = _fontFamily,
                    Glyph = "\udb80\udc04"
                }
            };
            var shellcontent_Profile = new ShellContent()
            {
                Content = ViewModels.WalletNavigation.WalletNavigationServices("NavigationView/Home/Profile", "", false, false)
            };
            tab_Profile.Items.Add(shellcontent_Profile);

            TabbarMenufooter.Items.Add(tab_home);
            TabbarMenufooter.Items.Add(tab_Profile);
        }
    }
}
