/*
 * Code-behind for the card activation page: it handles the hardware back button and the tap
 * gestures. Back first tries to close open popups and pops the page only when that call returns
 * false. Two tap handlers each toggle masking on one password entry and swap that entry's eye
 * icon, loading both icons from the assembly that defines ImageResources.
 */
using BilleteraMovil.Helpers.Utilities;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Models;
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BilleteraMovil.Resources.Img;
using BilleteraMovil.ViewModels._2_HomeNavigation.Product.ManageCard;
using BilleteraMovil.Resources;
using Rg.Plugins.Popup.Contracts;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.Product.DebitAccountsByProduct.ManageCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivateCard : ContentPage
    {
        public ActivateCard()
        {
            InitializeComponent();
        }

        #region Override from view
        /// <summary>
        /// Override action from page
        /// </summary>
        protected override bool OnBackButtonPressed()
        {

            // PopAsync is started without awaiting, so the handler returns immediately.
            if (!TasksGeneral.CloseOpenPopUps(default(IPopupNavigation)))
                Application.Current.MainPage.Navigation.PopAsync();

            // Returning true marks the back press as handled, so Xamarin.Forms does not also run
            // its default back navigation.
            return true;
        }
        #endregion

        #region Actions
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            GeneralSystemEventsOrActions.ReturnToPreviousView();
        }

        void TapGestureRecognizer_SeePassword(Object sender, EventArgs e)
        {
            // Masking is toggled before the icon is chosen, so the icon reflects the new state: a
            // masked entry shows the hide-password image.
            txtPassword.IsPassword = !txtPassword.IsPassword;

            imgSeePassword.Source = txtPassword.IsPassword ? ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_hide_password.png", typeof(ImageResources).GetTypeInfo().Assembly)
                                                        : ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_see_password.png", typeof(ImageResources).GetTypeInfo().Assembly);
        }

        void TapGestureRecognizer_SeePassword2(Object sender, EventArgs e)
        {
            // Works like the first handler but for txtPassword2 and imgSeePassword2, so the two
            // entries toggle independently.
            txtPassword2.IsPassword = !txtPassword2.IsPassword;

            imgSeePassword2.Source = txtPassword2.IsPassword ? ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_hide_password.png", typeof(ImageResources).GetTypeInfo().Assembly)
                                                        : ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_see_password.png", typeof(ImageResources).GetTypeInfo().Assembly);
        }
        #endregion
    }
}
