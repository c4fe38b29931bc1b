/*
 * Code-behind for a content page: hardware back sends a clear-selection message before popping,
 * the home toolbar item returns to the navigation root, and a tap defers to a shared helper.
 */
using BilleteraMovil.Helpers.Utilities;
using BilleteraMovil.ViewModels._2_HomeNavigation;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.Product
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PageAccountMovements : ContentPage
	{
		public PageAccountMovements ()
		{
			InitializeComponent ();
		}

        protected override bool OnBackButtonPressed()
		{
            // The message goes out before the pop starts, with this page as sender.
            MessagingCenter.Send<object>(this, "Clear_Selected_ItemAccount");
            App.Current.MainPage.Navigation.PopAsync();
            // Returning true marks the back press as handled, so the platform does not also pop
            // the page.
            return true;
        }

        private async void ToolbarItem_ClickedHome(object sender, EventArgs e)
        {
            // Removes every page above the root of the main navigation stack.
            await App.Current.MainPage.Navigation.PopToRootAsync();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            GeneralSystemEventsOrActions.ReturnToPreviousView();
        }
    }
}
