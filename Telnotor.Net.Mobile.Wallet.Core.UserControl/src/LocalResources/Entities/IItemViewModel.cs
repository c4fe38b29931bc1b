using System.Windows.Input;

namespace Telnotor.Net.Mobile.Wallet.Core.UserControl.LocalResources.Entities
{
    /// <summary>
    /// Item view model interface.
    /// </summary>
    public interface IItemViewModel
    {
        /// <summary>
        /// Gets or sets the select item command.
        /// </summary>
        /// <value>The select item command.</value>
        ICommand SelectItemCommand { get; set; }
    }
}
