using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views.Onboarding
{
    /// <summary>
    /// Instancia la vista Onboarding.
    /// </summary>
    /// <seealso cref="Xamarin.Forms.ContentPage" />
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Onboarding : ContentPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Onboarding"/> class.
        /// </summary>
        public Onboarding()
        {
            // Any failure here, in XAML inflation or view model creation, is logged and then the
            // app closes through App.CloseApp; the page is never left half-built.
            try
            {
                InitializeComponent();
                BindingContext = new ViewModels.Onboarding.OnboardingViewModel();
            }
            catch (System.Exception ex)
            {
                var strMsg = "Nuestro autorizador presenta problemas de disponibilidad";
                // The constructor cannot await, so the trace and the user message run without
                // blocking the UI thread, and App.CloseApp follows once they complete.
                _ = ViewModels.BaseViewModel.TraceException(new AppNotificationException(ex.Message, ex)
                {
                    Source = "Onboarding() => Onboarding()",
                    DatabaseMessage = "¡Error! Estimado usuario, " + strMsg.ToLower(),
                    Observations = "No fue posible inicializar la aplicación, error en banner de apertura."
                }, true, App.CloseApp, true);
            }
        }

        /// <summary>
        /// Ons the appearing.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // The cast assumes the constructor set the BindingContext. If construction failed,
                // the failure is caught below and goes down the same close-app path.
                await ((ViewModels.Onboarding.OnboardingViewModel)BindingContext).LoadOnboarding();
            }
            catch (System.Exception ex)
            {
                // The async void override means unhandled exceptions would be lost, so every fault
                // is caught and traced here.
                var strMsg = "Nuestro autorizador presenta problemas de disponibilidad";
                await ViewModels.BaseViewModel.TraceException(new AppNotificationException(ex.Message, ex)
                {
                    Source = "Onboarding() => OnAppearing()",
                    DatabaseMessage = "¡Error! Estimado usuario, " + strMsg.ToLower(),
                    Observations = "No fue posible inicializar la aplicación, error en banner de apertura."
                }, true, App.CloseApp, true);
            }
        }
    }
}
