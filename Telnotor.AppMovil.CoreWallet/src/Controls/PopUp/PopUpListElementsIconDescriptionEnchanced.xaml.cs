using System;
using System.Collections.Generic;
using Telnotor.AppMovil.CoreWallet.Models.PopUp;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Telnotor.AppMovil.CoreWallet.Controls.PopUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopUpListElementsIconDescriptionEnchanced
    {
        /// <summary>
        /// Propiedad que tendrá el elementoen el evento del handler
        /// </summary>
        public ItemIconDescriptionEnchanced ElementoSeleccionado { get; private set; }

        /// <summary>
        /// Manejador de eventos del popup
        /// </summary>
        public event EventHandler EventHandlerElementoSeleccionado;

        /// <summary>
        /// Constructor del Popup
        /// </summary>
        /// <param name="listElementPopUp"></param>
        public PopUpListElementsIconDescriptionEnchanced(List<ItemIconDescriptionEnchanced>listElementPopUp, string title)
        {
            InitializeComponent();

            // Each item adds 56 units and 52 more cover the title and padding. Three items give 3
            // * 56 + 52 = 220; an empty list gives 52.
            var heightFrameExtension = (listElementPopUp.Count * 56) + 52;

            // Capped at 430, which seven or more items pass (7 * 56 + 52 = 444), so longer lists
            // scroll inside the frame.
            frameLayout.HeightRequest = (heightFrameExtension > 430) ? 430 : heightFrameExtension;

            lblTitulo.Text = title;

            ListaElementosPopUp.ItemsSource = listElementPopUp;
        }

        /// <summary>
        /// Handler de la accion seleccionar un elemento de la lista
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        async void ListElementsIconDescription_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Stored before listeners run, so handlers can read ElementoSeleccionado from the
            // sender.
            ElementoSeleccionado = (ItemIconDescriptionEnchanced)e.SelectedItem;
            if (EventHandlerElementoSeleccionado != null)
            {
                EventHandlerElementoSeleccionado(this, e);
            }
            // Closes the popup after listeners are notified, on every selection.
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
