using System.Collections.ObjectModel;
using Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls;

namespace BilleteraMovil.Models.BindingObject
{
    /// <summary>
    /// Sección del home con sus opciones visibles y las de "más opciones".
    /// </summary>
    public class Sections
    {
        public Section Section { get; set; }
        public ObservableCollection<Item> SectionHomeElements { get; set; }
        public ObservableCollection<Item> SectionMoreElements { get; set; }
    }
}
