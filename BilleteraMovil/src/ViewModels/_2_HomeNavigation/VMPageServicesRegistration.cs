/*
 * Holds the service and account labels for public-service registration, which start as prompt
 * texts, and the three commands the page binds to. Registering has to go in order: first a code
 * must be sent successfully, then the app moves to the OTP validation step, and only after that
 * navigation does it start listening for the code entered there. If sending fails, nothing
 * navigates.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace BilleteraMovil.ViewModels._2_HomeNavigation
{
    public partial class VMPageServicesRegistration : NotifyChangeInProperty
    {
        #region *** Variables ***

        /// <summary>
        /// Holds either the chosen value or the placeholder prompt, because the constructor stores
        /// prompts in these same fields.
        /// </summary>
        private string _selectedService;
        private string _selectedProvider;

        #endregion

        #region *** Propiedades ***

        public string SelectedService
        {
            get => _selectedService;
            set
            {
                _selectedService = value;
                OnPropertyChanged("SelectedService");
            }
        }

        public string SelectedProvider
        {
            get => _selectedProvider;
            set
            {
                _selectedProvider = value;
                OnPropertyChanged("SelectedProvider");
            }
        }

        public ICommand TapGestureRecognizer_SelectedService { get; set; }
        public ICommand TapGestureRecognizer_SelectedProvider { get; set; }
        public Command Button_RegisterInvoice { get; set; }

        #endregion

        #region *** Contructores ***

        public VMPageServicesRegistration()
        {
            SelectedService = "Indica el producto";
            SelectedProvider = "Indica la cuenta";

            TapGestureRecognizer_SelectedService = new Command(() => ActionEvent_SelectedService());
            TapGestureRecognizer_SelectedProvider = new Command(() => ActionEvent_SelectedProvider());
            // The async lambda is not awaited by whoever executes the command, so Execute returns
            // before the registration flow completes.
            Button_RegisterInvoice = new Command(async () => await ActionEvent_RegisterInvoice());
        }

        #endregion

        #region *** Eventos y Métodos ***

        private async System.Threading.Tasks.Task ActionEvent_RegisterInvoice()
        {
            // The fields are checked and a code sent first; the code typed on the OTP step posts
            // the registration (VMPageServicesRegistration.Registration.cs).
            if (!await SendRegistrationCode())
                return;
            // Navigation is awaited, so listening for the entered code only begins once the
            // validation page is shown.
            await Helpers.AppNavigationPage.NavigateOnFlowPublicServices(Helpers.AppNavigationPage.PageNavigateOnPublicServices.ValidationOTP);
            ListenToCodeEntered();
        }

        #endregion
    }
}
