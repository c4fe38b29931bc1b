/*
 * Adds a selection command to a drop-list entry that raises Event_SelectItemCommand with the entry
 * as sender, so a listener learns which entry was picked.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Telnotor.Net.Mobile.Wallet.Core.UserControl.LocalResources.Entities
{
    public class ItemDropListViewModel : ItemDropList, IItemViewModel
    {
        public ItemDropListViewModel()
        {
            SelectItemCommand = new Command(Action_SelectTournamentAsync);
        }

        public event EventHandler Event_SelectItemCommand;

        public ICommand SelectItemCommand { get; set; }

        private void Action_SelectTournamentAsync()
        {
            Event_SelectItemCommand?.Invoke(this, null);
        }
    }
}
