/*
 * Lets the user pick a public service and then one of its providers from popup lists read from the
 * local database, keeping the label for display and the id for CheckMandatoryFields and the
 * provider query. Services come from the home option in CachedData.OptionSelected; providers
 * depend on the id saved by the service pick, so the service has to be chosen first.
 */
using BilleteraMovil.Helpers.Utilities.Cache;
using BilleteraMovil.Resources.Img;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.AppMovil.CoreWallet.Models.PopUp;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BilleteraMovil.ViewModels._2_HomeNavigation
{
    public partial class VMPageServicesRegistration
    {
        /// <summary>
        /// Servicio elegido, cuyos proveedores se listan
        /// </summary>
        private int _idSelectedService;

        /// <summary>
        /// Proveedor elegido
        /// </summary>
        private int _idSelectedProvider;

        /// <summary>
        /// Lista los servicios de la opción elegida en el home
        /// </summary>
        private async Task ActionEvent_SelectedService()
        {
            // Shows the service's Label when present, else its Name, and gives every row the same
            // embedded icon.
            var services = App.BDSQLite.SelectServicesChildsByService(CachedData.OptionSelected)
                .Select(service => new ItemIconDescription
                {
                    ImgElement = ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_action_pay_services.png", typeof(ImageResources).GetTypeInfo().Assembly),
                    IdElement = service.Id,
                    DescriptionElement = service.Label ?? service.Name
                }).ToList();

            await InvokePopUpListElements(services, "Servicio público", item =>
            {
                // Only the service fields change; a provider chosen earlier is kept.
                SelectedService = item.DescriptionElement;
                _idSelectedService = item.IdElement;
            });
        }

        /// <summary>
        /// Lista los proveedores del servicio elegido
        /// </summary>
        private async Task ActionEvent_SelectedProvider()
        {
            // Queries with the stored service id, which is still 0 until a service is picked.
            var providers = App.BDSQLite.SelectAllServicesProvidersByService(_idSelectedService)
                .Select(provider => new ItemIconDescription
                {
                    ImgElement = ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_action_enroll_accounts.png", typeof(ImageResources).GetTypeInfo().Assembly),
                    IdElement = provider.Id,
                    DescriptionElement = provider.Name
                }).ToList();

            await InvokePopUpListElements(providers, "Proveedor servicio público", item =>
            {
                SelectedProvider = item.DescriptionElement;
                _idSelectedProvider = item.IdElement;
            });
        }

        /// <summary>
        /// Opens a dropdown popup that closes on a background tap and passes the element it reports
        /// as chosen to selected; the task ends once the popup is pushed, not when a choice is
        /// made.
        /// </summary>
        private static async Task InvokePopUpListElements(System.Collections.Generic.List<ItemIconDescription> elements, string title, Action<ItemIconDescription> selected)
        {
            var popup = new PopUpDropList(elements, title) { CloseWhenBackgroundIsClicked = true };
            popup.EventHandlerElementoSeleccionado += (sender, e) => selected(((PopUpDropList)sender).ElementoSeleccionado);
            await PopupNavigation.Instance.PushAsync(popup);
        }
    }
}
