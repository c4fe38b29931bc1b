/*
 * Shows an invoice summary through a view model; its button clears the cached invoice, pops to the
 * root page, then shows the survey.
 */
using System;
using BilleteraMovil.ViewModels._2_HomeNavigation.PublicServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.PublicServices.PayServices
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageSummaryInvoice : ContentPage
    {
        public PageSummaryInvoice(Models.Core.Invoice invoice)
        {
            InitializeComponent();
            BindingContext = new VMPageSummaryInvoice(invoice);
        }

        async void Button_Clicked(object sender, EventArgs e)
        {
            // Cleared first, so the cached invoice is gone before navigation starts.
            App.CachedInMemoryInvoice = null;
            await Application.Current.MainPage.Navigation.PopToRootAsync();
            // Runs only after the pop to root has completed.
            await BilleteraMovil.ViewModels.BaseViewModel.ShowSurveyForOption(false);
        }
    }
}
