/*
 * Builds a QR payload from the generated token and the signed-in user's document data, then shows
 * it as the popup's only QR item. It also fills the account labels and binds a new view model that
 * holds the token. When the page appears, the view model loads, and tapping the card number calls
 * its hide method.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Acr.UserDialogs;
using BilleteraMovil.Helpers.Utilities;
using BilleteraMovil.Models.Core;
using Telnotor.AppMovil.CoreWallet.Models.General;
using Rg.Plugins.Popup.Pages;
using ZXing;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;
using Vm = BilleteraMovil.ViewModels._2_HomeNavigation.VMPopUpGeneratedToken;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.Token
{
    /// <inheritdoc />
    /// <summary>
    /// Popup that shows the generated token and its QR code
    /// </summary>
    ///
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopUpGeneratedToken
    {
        #region Constructor 

        /// <inheritdoc />
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="tokenResponse">Generated token</param>
        /// <param name="selectedAccountType">Selected source account</param>
        public PopUpGeneratedToken(TokenResponse tokenResponse, Models.BindingObject.Item selectedAccountType)
        {
            InitializeComponent();

            var ownerDetail= UtilitiesCachedData.GetAuthenticatedUserProfile(); 
            // Each field is a two-digit tag, a two-digit zero-padded length and the value, so
            // token "123456" becomes "0106123456". A length above 99 would print three digits, so
            // each value must stay under 100 characters.
            var documentNumer = "01" 
                                      + tokenResponse.Token.Length.ToString().PadLeft(2, '0') 
                                      + tokenResponse.Token
                                      + "04"
                                      + ownerDetail.DocumentNumber.Length.ToString().PadLeft(2, '0') 
                                      + ownerDetail.DocumentNumber
                                      + "09" 
                                      + ownerDetail.AcronymDocumentType.Length.ToString().PadLeft(2, '0') 
                                      +  ownerDetail.AcronymDocumentType;

            // The whole block is wrapped again as tag 58 with its own length, so it nests inside
            // the outer payload.
            string urlToken = "58" + documentNumer.Length.ToString().PadLeft(2, '0') + documentNumer;

            // A fixed prefix comes first, then tag 59 with the length "08" and the name, then the
            // nested block.
            var tokenToQr = "00020101021159" 
                             + "SOLVITOR".Length.ToString().PadLeft(2, '0') + "SOLVITOR" + urlToken;
            var qr = new BarCode { Token = tokenToQr, Type = BarcodeFormat.QR_CODE };
            
            // The QR is wrapped in a one-item list because the view receives codes through an
            // items source.
            QR.ItemsSource = new List<BarCode> { qr };


            lblProduct.Text = selectedAccountType.Name;
            lblAccount.Text = selectedAccountType.NameShow;
            
            Vm vm = new Vm();
            BindingContext = vm;
            vm.Token = tokenResponse.Token;
            vm.HideTokenData = false;
            vm.HideDataCard();
            
            // Closes the loading popup once the content is set.
            Telnotor.AppMovil.CoreWallet.Controls.PopUp.AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (BindingContext is Vm vm)
            {
                // Loading runs on each appearance rather than in the constructor, so it can be
                // awaited.
                await vm.LoadAsync();
            }

        }
        #endregion

        /// <summary>
        /// Does nothing unless the binding context is the expected view model.
        /// </summary>
        private void TapGestureRecognizer_HideCardNumber(object sender, EventArgs e)
        {
            if (BindingContext is Vm vm)
            {
                vm.HideDataCard();
            }
        }
    }
}
