/*
 * Shows a titled, height-limited list popup that stores the chosen item, raises
 * EventHandlerElementoSeleccionado, then closes the top popup.
 */
using Telnotor.AppMovil.CoreWallet.Models.PopUp;
using System;
using System.Collections.Generic;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Telnotor.AppMovil.CoreWallet.Controls.PopUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopUpDropList : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ItemIconDescription ElementoSeleccionado { get; private set; }

        public event EventHandler EventHandlerElementoSeleccionado;

        public PopUpDropList(List<ItemIconDescription> listElementPopUp, string title)
        {
            InitializeComponent();
            // Each item adds 56 plus a fixed 52: 5 items give 332, while 8 give 500, which is
            // capped at 430.
            var calTotalHeight = listElementPopUp.Count * 56 + 52;
            frameLayout.HeightRequest = calTotalHeight > 430 ? 430 : calTotalHeight;
            lblTitulo.Text = title;
            ListaElementosPopUp.ItemsSource = listElementPopUp;
        }

        private async void ListElementsIconDescription_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ElementoSeleccionado = (ItemIconDescription)e.SelectedItem;

            if (EventHandlerElementoSeleccionado != null)
            {
                // Subscribers get the list's event args; the chosen item is also in
                // ElementoSeleccionado, set just before.
                EventHandlerElementoSeleccionado(this, e);
            }
            // This pops the topmost page of the shared popup stack, not necessarily this page.
            await PopupNavigation.Instance.PopAsync();
        }

    }



}
