/*
 * Error page whose hiddenData element starts visible only when the constructor flag is true, then
 * flips visibility on each tap.
 */
namespace BilleteraMovil.Views {
    using System;
    using Xamarin.Forms;

    public partial class ErrorPage : ContentPage {

        public ErrorPage(bool viewHiddenData = false) {
            InitializeComponent();
            // Must follow InitializeComponent, which creates hiddenData from the XAML.
            hiddenData.IsVisible = viewHiddenData;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e) {
            hiddenData.IsVisible = !hiddenData.IsVisible;
        }
    }
}
