using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions
{
    /// <summary>
    /// Product and account pickers shared by the pages whose view model derives from
    /// BaseProductViewModel; it takes the page's binding context.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductAccountSelector : ContentView
    {
        public ProductAccountSelector()
        {
            InitializeComponent();
        }
    }
}
