/*
 * A Xamarin.Forms page with two masked password entries, each with an icon that toggles whether
 * its text is shown. The hardware back button closes any open pop-ups before leaving the page.
 */
using System;
using System.Reflection;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BilleteraMovil.Helpers.Utilities;
using BilleteraMovil.Resources.Img;
using Image = Xamarin.Forms.Image;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.Product.DebitAccountsByProduct.ManageCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PinReassignment : ContentPage
    {
        #region View

        /// <summary>
        /// Constructor de la vista
        /// </summary>
        public PinReassignment()
        {
            // Builds the XAML-defined controls that the tap handlers read and change.
            InitializeComponent();
        }

        #endregion
        #region Action button mobile

        protected override bool OnBackButtonPressed()
        {
            // Only when CloseOpenPopUps reports false does the back press leave the page.
            if (TasksGeneral.CloseOpenPopUps() == false)
            {
                Application.Current.MainPage.Navigation.PopAsync();
            }

            // Returning true always consumes the hardware back press, so the platform never
            // navigates by itself.
            return true;
        }

        #endregion
        #region Events
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            GeneralSystemEventsOrActions.ReturnToPreviousView();
        }

 

        private void TapGestureRecognizer_SeePassword(object sender, EventArgs e)
        {
            txtPassword.IsPassword = !txtPassword.IsPassword;
            // The icon follows the new state: masked text shows ic_hide_password, revealed text
            // shows ic_see_password, both loaded from the assembly holding ImageResources.
            imgSeePassword.Source = txtPassword.IsPassword ? ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_hide_password.png", typeof(ImageResources).GetTypeInfo().Assembly) : ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_see_password.png", typeof(ImageResources).GetTypeInfo().Assembly);
        }

        private void TapGestureRecognizer_SeePassword2(object sender, EventArgs e)
        {
            // The second entry toggles on its own, independently of the first.
            txtPassword2.IsPassword = !txtPassword2.IsPassword;
            imgSeePassword2.Source = txtPassword2.IsPassword ? ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_hide_password.png", typeof(ImageResources).GetTypeInfo().Assembly) : ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_see_password.png", typeof(ImageResources).GetTypeInfo().Assembly);
        }
        #endregion

    }
}
