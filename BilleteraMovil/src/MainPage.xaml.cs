using System.ComponentModel;
using Xamarin.Forms;

namespace BilleteraMovil
{
    /// <summary>
    /// oficial Main Page.
    /// </summary>
    /// <seealso cref="Xamarin.Forms.ContentPage" />
    [DesignTimeVisible(false)]
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Loads the XAML layout: a white page with one centered blank label.
        /// </summary>
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
