namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.Product.CreditAccountsByProduct
{
    using System;
    using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
    using Telnotor.AppMovil.CoreWallet.Helpers.Resources;
    using Views.Home;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Clase encargada de mostrar las cuentas asociadas a un producto en especifico
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageAccountsByProduct : ContentPage
    {
        /// <summary>
        /// Iniciar el controlador de página, que también inicializa los componentes de la página.
        /// </summary>
        public PageAccountsByProduct()
        {
            this.InitializeComponent();

            MessagingCenter.Subscribe<object>(
                this,
                "Clear_Selected_ItemAccount",
                add => { this.AccountCollectionView.SelectedItem = null; },
                null);
        }

        /// <summary>
        /// Evento que se ejecuta al momento de seleccionar cuentas
        /// </summary>
        /// <param name="sender">Objeto que realiza la accion</param>
        /// <param name="e">Parametro con los datos del evento</param>
        private void AccountCollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.AccountCollectionView.SelectedItem = null;
        }

        protected override bool OnBackButtonPressed()
        {
            if (!TasksGeneral.CloseOpenPopUps())
            {
                Application.Current.MainPage.Navigation.PopAsync();
            }

            return true;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Application.Current.MainPage = new PageShell();
        }
    }
}
