using Telnotor.Net.Mobile.Wallet.Core.UserControl.LocalResources.Entities;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Telnotor.Net.Mobile.Wallet.Core.UserControl.PopUp
{
    /// <summary>
    /// Clase encargada de listar valores en un dropList
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DropList : PopupPage
    {        
        /// <summary>
        /// The XAML binds its list and button colours to this page's own properties through
        /// x:Reference, so values the host sets show without setting a BindingContext.
        /// </summary>
        public DropList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lista de items a visualizar en la lista VM
        /// </summary>
        public static readonly BindableProperty ItemsProperty =
        BindableProperty.Create("Items", typeof(ObservableCollection<ItemDropListViewModel>), typeof(DropList), null, BindingMode.TwoWay);

        /// <summary>
        /// Lista de items a visualizar en la lista
        /// </summary>
        public ObservableCollection<ItemDropListViewModel> Items
        {
            // May stay null; the empty-list message then shows, as it does for an empty
            // collection.
            get => (ObservableCollection<ItemDropListViewModel>)GetValue(ItemsProperty);
            // Taps run each item's own SelectItemCommand, so this page never reads the selection.
            set => SetValue(ItemsProperty, value);
        }

        /// <summary>
        /// Color de texto del botón cancelar
        /// </summary>
        public static readonly BindableProperty TextColorDropProperty =
        BindableProperty.Create("TextColorDrop", typeof(Color), typeof(DropList), null, BindingMode.TwoWay);

        /// <summary>
        /// Color de texto del botón cancelar
        /// </summary>
        public Color TextColorDrop
        {
            get => (Color)GetValue(TextColorDropProperty);
            set => SetValue(TextColorDropProperty, value);
        }

        /// <summary>
        /// Color de fondo del botón cancelar
        /// </summary>
        public static readonly BindableProperty BackgroundColorDropProperty =
        BindableProperty.Create("BackgroundColorDrop", typeof(Color), typeof(DropList), null, BindingMode.TwoWay);

        /// <summary>
        /// Color de fondo del botón cancelar
        /// </summary>
        public Color BackgroundColorDrop
        {
            get => (Color)GetValue(BackgroundColorDropProperty);
            set => SetValue(BackgroundColorDropProperty, value);
        }
        
        /// <summary>
        /// Evento encargado de cerrar el popup
        /// </summary>
        /// <param name="sender">Objeto</param>
        /// <param name="e">Argumentos de eventos</param>
        private async void SfButtonCancel_Clicked(object sender, EventArgs e)
        {
            // PopAsync is only called while some popup is open, so it removes whichever popup is
            // topmost, not necessarily this one.
            if (PopupNavigation.Instance.PopupStack.Count != 0)
            {
                await PopupNavigation.Instance.PopAsync(true);
            }
        }
    }
}
