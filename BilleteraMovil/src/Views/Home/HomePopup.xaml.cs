/*
 * A popup page that wraps its ConfigurationPopup in a HomePopupViewModel set as the binding
 * context, then forwards its button clicks to that view model with the same configuration.
 */
using BilleteraMovil.Helpers;
using BilleteraMovil.Models.BindingObject;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views.Home
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HomePopup : PopupPage
	{
        /// <summary>
        /// Kept so both click handlers can hand the constructor's configuration back to the view
        /// model.
        /// </summary>
        private ConfigurationPopup ConfigurationPopup { get; set; }
		public HomePopup(ConfigurationPopup configurationPopup)
		{
			InitializeComponent();
            ConfigurationPopup = configurationPopup;
            // Se aplicará el BindingContext como patrón MVVM
            BindingContext = new ViewModels.Home.HomePopupViewModel(this.ConfigurationPopup);
        }

        /// <summary>
        /// The cast relies on BindingContext still being the constructor's HomePopupViewModel; any
        /// other context throws here.
        /// </summary>
        protected void SfButtonActionPopup_Clicked(object sender, EventArgs e)
        {
            ((ViewModels.Home.HomePopupViewModel)this.BindingContext).ActionEvent_SelectedPopup(this.ConfigurationPopup);
        }

        protected void SfButtonClosePopup_Clicked(object sender, EventArgs e)
        {
            ((ViewModels.Home.HomePopupViewModel)this.BindingContext).ActionEvent_ClosePopup(this.ConfigurationPopup);
        }

    }
}
