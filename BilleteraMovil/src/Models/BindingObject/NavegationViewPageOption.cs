using Xamarin.Forms;

namespace BilleteraMovil.Models.BindingObject
{
    /// <summary>
    /// Página que abre una vista de navegación.
    /// </summary>
    public class NavegationViewPageOption
    {
        public Page Page { get; set; }
        public string NavegationView { get; set; }
    }
}
