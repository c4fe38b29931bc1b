/*
 * Login web page that passes its time-out flag and back presses to its WebViewLoginViewModel.
 */
using BilleteraMovil.ViewModels._1_Login.ModuloSeguridadSolvitor;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views._1_Login.ModuloSeguridadSolvitor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageWebViewLogin : ContentPage
    {
        public PageWebViewLogin(bool isTimeOut = false)
        {
            InitializeComponent();
            ((WebViewLoginViewModel)BindingContext).isTimeOut = isTimeOut;
        }

        protected override bool OnBackButtonPressed()
        {
            var viewModel = (WebViewLoginViewModel)BindingContext;
            // The base handler's result is the command parameter.
            if (viewModel.MyBackPressCommand.CanExecute(base.OnBackButtonPressed()))
            {
                viewModel.MyBackPressCommand.Execute(base.OnBackButtonPressed());
            }

            // Returning true marks the press handled, so the page is not popped by default.
            return true;
        }
    }
}
