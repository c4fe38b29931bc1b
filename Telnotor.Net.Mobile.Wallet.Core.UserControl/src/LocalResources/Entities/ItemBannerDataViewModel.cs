/*
 * Adds two commands to banner data, one for selecting the item and one for clicking its button.
 * Each raises its own event with this item as sender and null arguments, so a listener can tell
 * which banner was used.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Telnotor.Net.Mobile.Wallet.Core.UserControl.LocalResources.Entities
{
    public class ItemBannerDataViewModel : ItemBannerData, IItemViewModel
    {
        public ItemBannerDataViewModel()
        {
            SelectItemCommand = new Command(Action_SelectTournamentAsync);
            OnClickButtonCommand = new Command(Action_OnClickButtonBanner);
        }
        /// <summary>
        /// With no handler attached, the selection command does nothing.
        /// </summary>
        public event EventHandler Event_SelectItemBanner;
        public event EventHandler Event_OnClickButtonBanner;

        public ICommand OnClickButtonCommand { get ; set; }
        public ICommand SelectItemCommand { get; set; }

        private void Action_SelectTournamentAsync()
        {
            Event_SelectItemBanner?.Invoke(this, null);
        }

        private void Action_OnClickButtonBanner()
        {
            Event_OnClickButtonBanner?.Invoke(this, null);
        }
    }
}
