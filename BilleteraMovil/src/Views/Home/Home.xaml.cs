/*
 * Code-behind for a Xamarin.Forms page whose layout comes from build-time-compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Home : ContentPage
    {
        public Home()
        {
            // Creates the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
