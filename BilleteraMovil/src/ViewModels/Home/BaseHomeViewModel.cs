/*
 * Finds the survey navigation view tied to a navigation view key and stores it in
 * CachedData.OptionSurveyNavigationView. The lookup tries each section's home elements, then its
 * more elements, stops at the first section with a match, and only then falls back to the carousel
 * banners. The result comes back empty or null when nothing matches.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BilleteraMovil.Helpers.Utilities.CoreWallet;
using BilleteraMovil.Models.BindingObject;
using BilleteraMovil.Helpers.Utilities.Cache;
using Telnotor.Net.Mobile.Wallet.Core.Entities.System;
using Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls;

namespace BilleteraMovil.ViewModels.Home
{
    public class BaseHomeViewModel : BaseViewModel
    {
        #region Methods
        /// <summary>
        /// Overwrites the cached option on every call, so a key that matches nothing clears any
        /// earlier value to empty or null.
        /// </summary>
        protected void ManageSurveyNavigationViewOption(string navigationView, List<Sections> sectionsItems, ObservableCollection<Banner> carouselViews = null) => CachedData.OptionSurveyNavigationView = GetOptionSurveyNavigationView(navigationView, sectionsItems, carouselViews);

        protected string GetOptionSurveyNavigationView(string navigationView, List<Sections> sectionsItems, ObservableCollection<Banner> carouselViews = null)
        {
            string result = string.Empty;
            Item itemSelectionedSection = null;

            // sectionsItems and each section's two element lists must not be null, since they are
            // enumerated without checks.
            foreach (Sections section in sectionsItems)
            {
                itemSelectionedSection = section.SectionHomeElements.FirstOrDefault(s => s.NavigationView == navigationView);

                if (itemSelectionedSection == null)
                {
                    itemSelectionedSection = section.SectionMoreElements.FirstOrDefault(s => s.NavigationView == navigationView);
                }

                // The first matching section wins; later sections are not searched even if they
                // also hold the key.
                if (itemSelectionedSection != null)
                { break; }
            }

            if (itemSelectionedSection != null)
            {
                result = itemSelectionedSection.SurveyNavigationView;
            }
            else
            {
                // A null carouselViews or no matching banner gives null here, not the empty string
                // set at the start.
                result = carouselViews?.FirstOrDefault(s => s.NavigationView == navigationView)?.SurveyNavigationView;
            }
            return result;
        }
        #endregion
    }
}
