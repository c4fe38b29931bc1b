/*
 * Code-behind for a page with three password entries, each paired with an icon that toggles
 * masking and swaps its image. Back navigation is intercepted: the hardware back button defers to
 * a popup helper and pops the page only when that helper returns false, while a separate tap
 * handler returns through a shared navigation helper.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using BilleteraMovil.Resources.Img;
using BilleteraMovil.Enumerators;
using BilleteraMovil.Helpers.Utilities;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.Product.DebitAccountsByProduct.ManageCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PinChange : ContentPage
    {
        public PinChange()
        {
            // Builds the XAML-declared controls (txtPassword, imgSeePassword and their numbered
            // pairs) that the tap handlers read and change.
            InitializeComponent();
        }

        /// <summary>
        /// boton atras
        /// </summary>
        /// <returns>Siempre <c>true</c>.</returns>
        protected override bool OnBackButtonPressed()
        {
            // Pops the page only when the popup helper returns false.
            if (!TasksGeneral.CloseOpenPopUps(null))
            {
                Application.Current.MainPage.Navigation.PopAsync();
            }
            // Returning true marks the press as handled, so Xamarin.Forms does not also run its
            // default back navigation.
            return true;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            GeneralSystemEventsOrActions.ReturnToPreviousView();
        }

        private void TapGestureRecognizer_SeePassword(object sender, EventArgs e)
        {
            txtPassword.IsPassword = !txtPassword.IsPassword;
            // A masked field shows the hide icon and an unmasked one shows the see icon. Images
            // load from the assembly containing ImageResources, so the resource names must match
            // files embedded there.
            imgSeePassword.Source = txtPassword.IsPassword ? ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_hide_password.png", typeof(ImageResources).GetTypeInfo().Assembly) : ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_see_password.png", typeof(ImageResources).GetTypeInfo().Assembly);
        }

        private void TapGestureRecognizer_SeePassword2(object sender, EventArgs e)
        {
            txtPassword2.IsPassword = !txtPassword2.IsPassword;
            // Same toggle as the first field, applied to the second entry and its own icon.
            imgSeePassword2.Source = txtPassword2.IsPassword ? ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_hide_password.png", typeof(ImageResources).GetTypeInfo().Assembly) : ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_see_password.png", typeof(ImageResources).GetTypeInfo().Assembly);
        }

        private void TapGestureRecognizer_SeePassword3(object sender, EventArgs e)
        {
            txtPassword3.IsPassword = !txtPassword3.IsPassword;
            // Same toggle again, for the third entry and its icon.
            imgSeePassword3.Source = txtPassword3.IsPassword ? ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_hide_password.png", typeof(ImageResources).GetTypeInfo().Assembly) : ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_see_password.png", typeof(ImageResources).GetTypeInfo().Assembly);
        }
    }
}
