using BilleteraMovil.Helpers.Extension;
using BilleteraMovil.ViewModels._2_HomeNavigation;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Models.General;
using Telnotor.Net.Mobile.Wallet.Core.Utilities.Task;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.Transfers
{
    /// <summary>
    /// Pagina para mostrar las cuentas registradas
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageRegisteredAccounts : ContentPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PageRegisteredAccounts" /> class.
        /// </summary>
        public PageRegisteredAccounts()
        {
            this.InitializeComponent();
            TasksGeneral.SetBarNavigationPage("#ff6600", "#ffffff");
        }

        /// <summary>
        /// Metodo o evento que permite eliminar la cuenta
        /// </summary>
        /// <param name="sender">Obtine la carga util del evento que envia la UI</param>
        /// <param name="e">Obtiene los parametros de  tipo AppAccountType del evento desde la UI</param>
        private async void TapGestureRecognizer_TappedItem(object sender, System.EventArgs e)
        {
            //Permite mostrar un dialogo al usuario con la opciones a elegir
            var IsDeleteAccount = await TaskDialogAlerts.AlertConfirm("Advertencia", "¿Desea eliminar esta cuenta de forma permanente?", "Si", "No");
            // Answering "No" leaves the list untouched and shows no loading popup.
            if (IsDeleteAccount)
            {
                //Permite cargar el ControlLoading de la carga de la pantalla mientras se realiza la eliminacion de la cuenta
                await UtilitiesCoreWalletExtension.CallControlLoadingPopUp("Cargando...");

                // CommandParameter is bound to the item itself, so Parameter carries that row's
                // AppAccountType; the "as" cast yields null for anything else.
                AppAccountType account = ((TappedEventArgs)e).Parameter as AppAccountType;
                // The loading popup opens before this call, and this handler never closes it.
                await ((VMPageRegisteredAccounts)this.BindingContext).ActionEvent_DeleteAccount(account);
            }
        }

        /// <summary>
        /// Accion para el Back button.
        /// </summary>
        /// <returns>True</returns>
        protected override bool OnBackButtonPressed()
        {
            // Back first closes open popups; the page is popped only when CloseOpenPopUps returns
            // false.
            if (!TasksGeneral.CloseOpenPopUps(null))
            {
                App.Current.MainPage.Navigation.PopAsync(true);
            }

            // Returning true marks the press as handled, so the default back navigation never runs
            // on top of the manual pop.
            return true;
        }

        /// <summary>
        /// Metodo o evento que permite cargar el metodo de la vista anterior
        /// </summary>
        /// <param name="sender"> Obtine la carga util del evento que envia la UI</param>
        /// <param name="e">Obtiene los parametros del evento desde la UI</param>
        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            //Llama a un metho para retroceder en la pila de navegacion.
            Helpers.Utilities.GeneralSystemEventsOrActions.ReturnToPreviousView();
        }
    }
}
