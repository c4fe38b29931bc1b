/*
 * Builds the card-management options shown to the user from control properties stored in the local
 * SQLite database. The constructor keeps a control name. GetPropertiesTrxAdministrativas looks up
 * the Control row with that name, loads its Spanish-language properties and passes them to
 * IterateItemProperty, which adds one entry for each enabled, recognized property.
 * ListManageCardOptions is replaced with a new collection on each load, so bound views get one
 * property-change notice and then see each addition through the collection's own change events.
 * Errors go to BaseViewModel.TraceException on the main thread.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Reflection;
using BilleteraMovil.Resources.Img;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.AppMovil.CoreWallet.Models.PopUp;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
using Telnotor.Net.Mobile.Wallet.Core.Entities.System;
using Xamarin.Forms;

namespace BilleteraMovil.ViewModels._2_HomeNavigation.Product.ManageCard
{
    /// <summary>
    ///     VMManageCard
    /// </summary>
    public class VMManageCard : NotifyChangeInProperty
    {
        #region Private        

        /// <summary>
        /// ControlResponseCode
        /// </summary>
        private string responseCode { get; set; }

        #endregion

        #region Public

        #region Property

        /// <summary>
        /// ListManageCardOptions
        /// </summary>
        private ObservableCollection<ItemIconDescription> _ListManageCardOptions;
        public ObservableCollection<ItemIconDescription> ListManageCardOptions
        {
            get { return _ListManageCardOptions; }
            set { _ListManageCardOptions = value; OnPropertyChanged(); }
        }

        #endregion

        /// <summary>
        /// VMManageCard
        /// </summary>
        /// <param name="responseCode"></param>
        public VMManageCard(string responseCode)
        {
            this.responseCode = responseCode;
        }

        /// <summary>
        /// GetPropertiesTrxAdministrativas
        /// </summary>
        public void GetPropertiesTrxAdministrativas()
        {
            try
            {
                // Reset before the lookup so a repeat call does not keep options from an earlier
                // load; if no control matches, the list stays empty.
                ListManageCardOptions = new ObservableCollection<ItemIconDescription>();

                var control = App.BDSQLite.GetTableInfo<Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table.Control>().Find(x => x.Name == responseCode);

                if (control != null)
                {
                    // int.Parse throws FormatException on a non-numeric Id, which falls to the
                    // generic catch below and is shown as the options-query failure message.
                    var propertiesControls = App.BDSQLite.SelectPropertiesOfControl(int.Parse(control.Id), TypeLanguage.Es);

                    if (propertiesControls != null)
                        IterateItemProperty(propertiesControls);
                }

                // Reached only when no exception was thrown; the catch paths do not close the
                // loading pop-up here.
                AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
            }
            catch (AppNotificationException ex)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await BaseViewModel.TraceException(ex, showMessageInApp: true);
                });
            }
            catch (Exception ex)
            {
                // Wraps any non-application exception with a source tag, a user-facing message and
                // a technical summary, so TraceException handles it the same way as an
                // AppNotificationException.
                AppNotificationException appException = new AppNotificationException(ex.Message,
                         ex,
                        "VMManageCard() => GetPropertiesTrxAdministrativas();",
                        "Han surgido fallas al intentar consultar las opciones, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.",
                        "Han surgido fallas al intentar consultar los controles");

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await BaseViewModel.TraceException(appException, showMessageInApp: true);
                });
            }
        }

        /// <summary>
        /// IterateItemProperty
        /// </summary>
        /// <param name="propertiesControls"></param>
        private void IterateItemProperty(List<Property> propertiesControls)
        {
            // Entries are added in the order the properties come back, and a name repeated in the
            // list adds a duplicate entry.
            foreach (Property itemProperty in propertiesControls)
            {
                // The per-item try stops one bad property from halting the rest and drops that
                // property silently; a null Name, for example, makes ToUpper throw.
                try
                {
                    var typeControlValue = false;

                    // The pattern match is exact and case-sensitive: "1" and "true" enable an
                    // option, while "True", " 1" or null leave it off.
                    if (itemProperty.Value is "1" or "true")
                        typeControlValue = true;

                    if (typeControlValue)
                    {
                        // Names are compared upper-cased, so "activeCard" matches ACTIVECARD;
                        // unknown names add nothing. IdElement 1, 2 and 3 identify activation, PIN
                        // change and PIN reassignment.
                        switch (itemProperty.Name.ToUpper())
                        {
                            case "ACTIVECARD":
                                ListManageCardOptions.Add(new ItemIconDescription
                                {
                                    IdElement = 1,
                                    DescriptionElement = "Activación de tarjeta",
                                    ImgElement = ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_document_type.png", typeof(ImageResources).GetTypeInfo().Assembly)
                                });

                                break;

                            case "CARDPASSWORDCHANGE":
                                ListManageCardOptions.Add(new ItemIconDescription
                                {
                                    IdElement = 2,
                                    DescriptionElement = "Cambio de clave",
                                    ImgElement = ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_action_card.png", typeof(ImageResources).GetTypeInfo().Assembly)
                                });

                                break;

                            case "CARDPASSWORDRESET":
                                ListManageCardOptions.Add(new ItemIconDescription
                                {
                                    IdElement = 3,
                                    DescriptionElement = "Reasignación de clave",
                                    ImgElement = ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_action_provider_service.png", typeof(ImageResources).GetTypeInfo().Assembly)
                                });

                                break;
                        }
                    }
                }
                catch (Exception) { }
            }
        }

        #endregion
    }
}
