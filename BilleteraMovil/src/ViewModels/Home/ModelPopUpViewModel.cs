/*
 * Backs a popup that lists the extra options of one home section. When an option is tapped, it
 * records that option's id, replaces the app's main page with the page named by the option's
 * navigation key, and closes the popup. The constructor copies the section header and its option
 * items into bindable properties and wires the tap command. The handler then relies on the base
 * view model's navigation helpers. The chosen id is left in CachedData.OptionSelected, which the
 * product and movement pages read later to decide what to load.
 */
namespace BilleteraMovil.ViewModels.Home
{
    using System;
    using System.Collections.ObjectModel;
    using System.Windows.Input;
    using BilleteraMovil.Helpers;
    using BilleteraMovil.Helpers.Utilities.Cache;
    using BilleteraMovil.Models.BindingObject;
    using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
    using Telnotor.Net.Mobile.Wallet.Core.Entities.System;
    using Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls;
    using Rg.Plugins.Popup.Services;
    using Xamarin.Forms;

    public class ModelPopUpViewModel : BaseHomeViewModel
    {
        public ModelPopUpViewModel(Sections SectionSelected)
        {
            try
            {
                this.TapGestureRecognizer_SelectedOption = new Command<object>(this.ActionEvent_SelectedOption);
                this.Section = SectionSelected.Section;
                this.OptionsSectionsCollection = new ObservableCollection<Item>(SectionSelected.SectionMoreElements);
            }
            catch (Exception)
            {
            }
        }

        public ObservableCollection<Item> OptionsSectionsCollection { get; set; }

        /// <summary>
        /// Gets the control event that make action when user press some option.
        /// </summary>
        public ICommand TapGestureRecognizer_SelectedOption { get; private set; }

        /// <summary>
        /// Manage event click for any option in section.
        /// </summary>
        /// <param name="option">Recieve option parameter.</param>
        private void ActionEvent_SelectedOption(object option)
        {
            try
            {
                if (option == null)
                {
                    return;
                }

                // A tapped value that is not an Item is ignored, and the popup stays open.
                if (!(option is Item item))
                {
                    return;
                }

                string navigationView = item.NavigationView;

                // Other pages read this shared value to decide what to load, and there a value of
                // 0 means nothing is selected.
                CachedData.OptionSelected = ((Item)option).SelectedItemId;

                this.ManageSurveyNavigationViewOption(item.NavigationView, new System.Collections.Generic.List<Sections>() { new Sections() { SectionHomeElements = this.OptionsSectionsCollection } }, null);

                // When no page is mapped to the key, Page comes back null and an error message
                // naming the key is shown instead of navigating.
                NavegationViewPageOption containerPageData = GetPageFromNavegationView(navigationView, false, false);

                if (containerPageData.Page != null)
                {
                    // Assigning MainPage replaces the root page rather than pushing onto it, so
                    // the previous page stack is not kept.
                    Application.Current.MainPage = new NavigationPage(containerPageData.Page)
                    {
                        BarBackgroundColor = Color.FromHex("#ff6600"),
                        BarTextColor = Color.FromHex("#ffffff")
                    };
                }
                else
                {
                    ShowMessageInApp("El flujo de navegación '" + item.NavigationView + "', no esta definido.", TypesMessage.Error, "¡Algo salió mal!");
                }

                // The popup is dismissed on both outcomes and again from the catch below, so a
                // failure while navigating still closes it; the returned task is not awaited.
                PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }

        public Section Section { get; set; }
    }
}
