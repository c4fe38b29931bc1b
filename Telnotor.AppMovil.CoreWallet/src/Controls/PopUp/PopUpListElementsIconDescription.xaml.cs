/*
 * Shows a titled popup list of icon-and-description items, stores and announces the picked item,
 * then closes itself.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using Telnotor.AppMovil.CoreWallet.Models.PopUp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Telnotor.AppMovil.CoreWallet.Controls.PopUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopUpListElementsIconDescription
    {
        public event EventHandler EventHandlerElementoSeleccionado;

        public ItemIconDescription ElementoSeleccionado { get; private set; }

        public PopUpListElementsIconDescription(List<ItemIconDescription> listElementPopUp, string title)
        {
            InitializeComponent();
            var calcularTamano = listElementPopUp.Count * 56 + 52;
            frameLayout.HeightRequest = (calcularTamano > 430 ? 430 : calcularTamano);
            lblTitulo.Text = title;
            ListaElementosPopUp.ItemsSource = listElementPopUp;
        }

        private async void ListElementsIconDescription_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The item is stored before the event fires so handlers can read ElementoSeleccionado,
            // and the popup closes only after they return.
            ElementoSeleccionado = (ItemIconDescription)e.SelectedItem;
            EventHandlerElementoSeleccionado?.Invoke(this, e);
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
