/*
 * A page's back button and its tap gesture both run one shared exit routine, and two flags set in
 * the constructor choose what it does. The constructor also hands the id string to the view model
 * that the XAML sets as binding context. Depending on the flags, leaving the page closes a modal,
 * goes back to the previous view, or replaces the app's main page with a new shell.
 */
using System;
using System.Threading.Tasks;
using BilleteraMovil.Helpers.Utilities;
using BilleteraMovil.ViewModels._2_HomeNavigation;
using BilleteraMovil.Views.Home;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.WebContent
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageManagerWebView : ContentPage
    {
        private readonly bool ReturnToPreviousView;
        private readonly bool IsPagePopUp;
        public PageManagerWebView(string idUrl = "", bool returnToPreviousView = false,
            bool isPagePopUp = false)
        {
            InitializeComponent();
            ((VMPageManagerWebView)BindingContext).idURL = idUrl;
            ReturnToPreviousView = returnToPreviousView;
            IsPagePopUp = isPagePopUp;
        }

        protected async void SfButton_Clicked(object sender, EventArgs e)
        {
            await ActionBackWebView();
        }

        private async Task ActionBackWebView()
        {
            // With both flags set, only the modal is closed, so the pages beneath it stay as they
            // were.
            if (ReturnToPreviousView && IsPagePopUp)
            {
                await Application.Current.MainPage.Navigation.PopModalAsync(true);
            }
            else if (ReturnToPreviousView)
            {
                GeneralSystemEventsOrActions.ReturnToPreviousView();
            }
            else
            {
                if (IsPagePopUp)
                {
                    await Application.Current.MainPage.Navigation.PopModalAsync(true);
                }

                // Runs after any modal pop, so every exit path through this branch ends on a fresh
                // shell instead of the old navigation stack.
                Application.Current.MainPage = new PageShell();
            }
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await ActionBackWebView();
        }
    }
}
