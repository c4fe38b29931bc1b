/*
 * Loads the service providers for the option held in CachedData.OptionSelected from the local
 * SQLite store and exposes them for binding. LoadData runs once from the constructor. It stores a
 * copy of the full query result in App.Providers, sets the empty-result flag, removes providers
 * that repeat a name, and fills both bound collections from that reduced list. Failures close the
 * loading popup and end in a toast. A "no records" failure gets only the toast, while every other
 * failure is also traced.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BilleteraMovil.Helpers.Utilities.Cache;
using BilleteraMovil.Models.Core;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
using Telnotor.Net.Mobile.Wallet.Core.Entities.System;
using Xamarin.Forms;


namespace BilleteraMovil.ViewModels._2_HomeNavigation.PublicServices
{

    public class VMAgreementFinder : NotifyChangeInProperty
    {
        #region Variables

        private ObservableCollection<Provider> _ServicesList;
        /// <summary>
        /// Bound list of providers. Assigning a new collection raises PropertyChanged so the view
        /// rebinds, but adding or removing items relies on the collection's own notifications.
        /// </summary>
        public ObservableCollection<Provider> ServicesList
        {
            get
            {
                return _ServicesList;
            }
            set
            {
                _ServicesList = value;
                OnPropertyChanged("ServicesList");
            }
        }

        /// <summary>
        /// True when the provider query returned no rows. It is decided on the raw result, before
        /// duplicate names are removed.
        /// </summary>
        private bool _IsNotServicesAvailables;
        public bool IsNotServicesAvailables
        {
            get
            {
                return _IsNotServicesAvailables;
            }
            set
            {
                _IsNotServicesAvailables = value;
                OnPropertyChanged("IsNotServicesAvailables");
            }
        }

        /// <summary>
        /// A second collection over the same deduplicated provider objects as ServicesList.
        /// Replacing it raises no change notification.
        /// </summary>
        public ObservableCollection<Provider> CompleteServicesList { get; set; }

        #endregion

        public VMAgreementFinder()
        {
            LoadData();
        }

        #region method

        private void LoadData()
        {
            try
            {
                List<Provider> providers = App.BDSQLite.SelectAllServicesProvidersByService(CachedData.OptionSelected);
                // App.Providers receives the list before deduplication, so it can hold several
                // providers that share a Name.
                App.Providers = GetProvidersQuery(providers);
                if (!providers.Any())
                {
                    IsNotServicesAvailables = true;
                }
                else
                {
                    IsNotServicesAvailables = false;
                }

                // Keeps the first provider of each Name in query order. For example, A1, B, A2
                // becomes A1, B.
                providers = providers.GroupBy(s => s.Name).Select(s => s.FirstOrDefault()).ToList();

                CompleteServicesList = new ObservableCollection<Provider>(providers);

                ServicesList = new ObservableCollection<Provider>(providers);
            }
            catch (Exception ex)
            {
                // The loading popup is closed for every failure, whichever toast follows.
                AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                // A message containing this phrase (no records found) is handled only with a "no
                // options configured" toast. Every other error is traced on the main thread and
                // then gets the generic failure toast.
                if (!ex.Message.Contains("No se encontraron registros"))
                {
                    AppNotificationException AppException = new AppNotificationException(ex.Message, ex)
                    {
                        Source = $"VMAgreementFinder() => LoadData();",
                        DatabaseMessage = $"¡Error! Han surgido fallas al intentar consultar los controles",
                        Observations = $"Han surgido fallas al intentar consultar los controles"
                    };
                    Device.BeginInvokeOnMainThread(async () => await BaseViewModel.TraceException(AppException, true, null, false, null, false, false));

                    AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Error", "Han surgido fallas al intentar consultar las opciones, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.", Telnotor.AppMovil.CoreWallet.Helpers.Globalization.TypesMessage.Error);

                }
                else
                {
                    AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Error", "No existen opciones configuradas, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.", Telnotor.AppMovil.CoreWallet.Helpers.Globalization.TypesMessage.Error);

                }
            }
        }

        /// <summary>
        /// Builds a new list holding the same Provider references. Changing the returned list does
        /// not change the caller's list, but the objects inside are shared.
        /// </summary>
        private List<Provider> GetProvidersQuery(List<Provider> providers)
        {
            List<Provider> copiedProviders = new List<Provider>();
            foreach (Provider provider in providers)
            {
                copiedProviders.Add(provider);
            }
            return copiedProviders;
        }
        #endregion
    }
}
