using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.Token
{
    /// <summary>
    /// Page where the user picks a product and account and asks for a withdrawal or purchase token
    /// (VMPageTokenInformation shows it in PopUpGeneratedToken).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageTokenInformation : ContentPage
    {
        public PageTokenInformation()
        {
            InitializeComponent();
        }
    }
}
