/*
 * Compiled XAML page whose back button pops the page off the navigation stack only when
 * TasksGeneral.CloseOpenPopUps returns false.
 */
using BilleteraMovil.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.Recharge.PhoneRecharge {
  [XamlCompilation (XamlCompilationOptions.Compile)]
  public partial class PagePhoneRecharge : ContentPage {
    public PagePhoneRecharge () {
      InitializeComponent ();
    }

    protected override bool OnBackButtonPressed () {
      if (!TasksGeneral.CloseOpenPopUps(null)) {
        Application.Current.MainPage.Navigation.PopAsync (true);
      }

      // Returning true marks the press as handled, so Xamarin.Forms skips its default back
      // navigation.
      return true;
    }
  }
}
