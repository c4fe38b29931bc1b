/*
 * Runs a step-by-step identity check in which the user enters phone, email, document issue date
 * and terms acceptance, then proves identity either with an OTP code or by answering a
 * questionnaire supplied by the service. The Next command dispatches on _step. It first goes to
 * IdentityValidation (attempt check, terms report, validation code, choice of verification route)
 * and later to ValidateQuestionnaire, while the OTP command runs OTPValidation. Each branch ends
 * in SwitchNextStep and/or SwitchNextContainer, which use the Grid passed to the Next command to
 * recolor the progress bar and show the next panel, so that command must run before any of them.
 * _step, _container, _questionnaireAnswers, Questions and UserDataCredito are shared across these
 * calls, and _successfulProcess is the value the final command stores as the session flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using BilleteraMovil.Enumerators;
using BilleteraMovil.Helpers.Extension;
using BilleteraMovil.Helpers.Utilities.CoreWallet;
using BilleteraMovil.Models.BindingObject;
using BilleteraMovil.Models.Core;
using BilleteraMovil.Models.Core.User;
using BilleteraMovil.Models.User;
using UserProfile = BilleteraMovil.Models.Core.User.UserProfile;
using UserInfo = Telnotor.AppMovil.CoreWallet.Models.DataServices.UserInfo;
using Telnotor.AppMovil.CoreWallet.Controls.ValidaciónOTP;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.AppMovil.CoreWallet.Models.DataServices;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
using Telnotor.Net.Mobile.Wallet.Core.Entities.System;
using Syncfusion.SfPicker.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BilleteraMovil.ViewModels._1_Login.DataCredito
{
    /// <summary>
    /// Class ViewModel pages
    /// </summary>
    public class StepProgressBarAutenticationPageViewModel : NotifyChangeInProperty
    {
        /// <summary>
        /// Fields
        /// </summary>
        private DateTime _expeditionDate;
        private string _stringExpeditionDate;
        private UserDataCredito _userDataCredito;
        /// <summary>
        /// Index of the active progress step: 0 while the data form is active, 1 after the OTP is
        /// sent or the questions are shown, and 2 after a result. ActionEvent_NextCommand
        /// dispatches on it, so a questionnaire is always reached with the value 1 and the Next
        /// button then submits the answers.
        /// </summary>
        private int _step;
        /// <summary>
        /// Index of the visible child of the panel grid. On the OTP route, panel 0 moves to 1. On
        /// the questionnaire route it jumps from 0 to 2. From 1, an accepted OTP jumps to 3 and a
        /// rejected one moves to 2. From 2, the answered questionnaire moves to 3.
        /// </summary>
        private int _container;
        /// <summary>
        /// Set true only when the OTP is accepted or all answers are correct, and set false after
        /// wrong answers. ActionEvent_EntiendoCommand persists it as the session flag.
        /// </summary>
        private bool _successfulProcess;
        private int _heightRequestQuestion;
        private bool _invalidPhone;
        private bool _invalidEmail;
        private bool _invalidIssueDate;
        /// <summary>
        /// Root Grid received as the Next command parameter. Its first child holds the step
        /// progress bar, and its second child is a ContentView whose Grid holds the panels. It is
        /// null until the first Next, so SwitchNextStep and SwitchNextContainer depend on that call
        /// having happened.
        /// </summary>
        private Grid _pageStepProgressBar;
        private string _processMessage;
        private ObservableCollection<Question> _questions;
        /// <summary>
        /// Created by OrganizeQuestionsAndAnswers with the questionnaire id. It maps each question
        /// id to the one answer id the user picked, is filled by SelectItemCommand_Execute, and is
        /// read by ValidateQuestionnaire and SetQuestionsUser.
        /// </summary>
        private QuestionnaireAnswers _questionnaireAnswers;
        /// <summary>
        /// Gates ReportAcceptanceTermsAndConditions; the constructor sets it true.
        /// </summary>
        private bool _validateTermsAndConditions;

        /// <summary>
        /// Propiedades
        /// </summary>
        public DateTime ExpeditionDate
        {
            get { return _expeditionDate; }
            set
            {
                _expeditionDate = value;
                OnPropertyChanged(nameof(ExpeditionDate));
            }
        }

        public string StringExpeditionDate
        {
            get { return _stringExpeditionDate; }
            set
            {
                _stringExpeditionDate = value;
                OnPropertyChanged(nameof(StringExpeditionDate));
            }
        }


        public UserDataCredito UserDataCredito
        {
            get { return _userDataCredito; }
            set
            {
                _userDataCredito = value;
                OnPropertyChanged(nameof(UserDataCredito));
            }
        }

        /// <summary>
        /// Height requested for the questions list, computed by SetHeightQuestionControl as the sum
        /// of each question's HeightRequestControl plus 50.
        /// </summary>
        public int HeightRequestQuestion
        {
            get { return _heightRequestQuestion; }
            set
            {
                _heightRequestQuestion = value;
                OnPropertyChanged(nameof(HeightRequestQuestion));
            }
        }

        /// <summary>
        /// Read by CheckMandatoryFields, where a true value makes Next return without any message.
        /// </summary>
        public bool InvalidPhone
        {
            get { return _invalidPhone; }
            set
            {
                _invalidPhone = value;
                OnPropertyChanged(nameof(InvalidPhone));
            }
        }

        public bool InvalidEmail
        {
            get { return _invalidEmail; }
            set
            {
                _invalidEmail = value;
                OnPropertyChanged(nameof(InvalidEmail));
            }
        }

        /// <summary>
        /// Raised by CheckMandatoryFields when the issue date is empty or does not parse as
        /// d/M/yyyy, and cleared at the start of that check.
        /// </summary>
        public bool InvalidIssueDate
        {
            get { return _invalidIssueDate; }
            set
            {
                _invalidIssueDate = value;
                OnPropertyChanged(nameof(InvalidIssueDate));
            }
        }

        /// <summary>
        /// Result text: either the success message looked up through BaseViewModel or the fixed
        /// wrong-answers text.
        /// </summary>
        public string ProcessMessage
        {
            get { return _processMessage; }
            set
            {
                _processMessage = value;
                OnPropertyChanged(nameof(ProcessMessage));
            }
        }

        /// <summary>
        /// Replaced with a new collection each time a questionnaire is parsed. A Question is added
        /// only after its answer list has been built.
        /// </summary>
        public ObservableCollection<Question> Questions
        {
            get { return _questions; }
            set
            {
                _questions = value;
                OnPropertyChanged(nameof(Questions));
            }
        }

        public bool ValidateTermsAndConditions
        {
            get { return _validateTermsAndConditions; }
            set
            {
                _validateTermsAndConditions = value;
                OnPropertyChanged(nameof(ValidateTermsAndConditions));
            }
        }

        /// <summary>
        /// Comandos
        /// </summary>
        public ICommand OnClickButton_OkDatePickerCommand { get; set; }
        public ICommand OnClickButton_NextCommand { get; set; }
        public ICommand OnClickButton_PreviousCommand { get; set; }
        public ICommand OnClickButton_OkOTPCommand { get; set; }
        public ICommand OnClickButton_EntiendoCommand { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public StepProgressBarAutenticationPageViewModel()
        {
            // Both indexes start at the first progress step and the first panel, which is where
            // the data form is.
            _step = 0;
            _container = 0;
            ValidateTermsAndConditions = true;

            UserDataCredito = new UserDataCredito();
            InvalidPhone = InvalidEmail = InvalidIssueDate = false;
            // ExpeditionDate has not been set yet, so this writes the default DateTime (day 1,
            // month 1, year 1) in dd/MM/yyyy form as the starting value until the picker replaces
            // it.
            UserDataCredito.ExpeditionDate = ExpeditionDate.ToString("dd/MM/yyyy");
            OnClickButton_OkDatePickerCommand = new Command(ActionEvent_OkDatePickerCommand);
            // Command takes a synchronous delegate, so each async handler is wrapped in an
            // awaiting lambda. ActionEvent_NextCommand and OTPValidation catch and report their
            // own exceptions.
            OnClickButton_NextCommand = new Command(async (object param) => await ActionEvent_NextCommand(param));
            OnClickButton_OkOTPCommand = new Command(async (object param) => await ActionEvent_OkOTPCommand(param));
            OnClickButton_EntiendoCommand = new Command(ActionEvent_EntiendoCommand);

            // Closes a loading popup that may still be showing. The task is discarded, so the
            // constructor does not wait for it.
            _ = AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
        }

        /// <summary>
        /// Método que obtiene la fecha ingresada en el control datepicker
        /// </summary>
        /// <param name="parameters">Evento del control</param>
        private void ActionEvent_OkDatePickerCommand(object parameters)
        {
            // NewValue is cast to a collection with one entry per picker column; the first three
            // entries are used.
            Collection<object> collectionDate = (parameters as Syncfusion.SfPicker.XForms.SelectionChangedEventArgs).NewValue as Collection<object>;
            // CheckMandatoryFields later parses this as d/M/yyyy, so the columns are taken as day,
            // month and year. For example, 17, 8 and 2015 give "17/8/2015", which that check
            // rewrites as "17/08/2015".
            UserDataCredito.ExpeditionDate = $"{collectionDate[0]}/{collectionDate[1]}/{collectionDate[2]}";
        }

        /// <summary>
        /// Método que invoca el servicio que valida el token OTP
        /// </summary>
        /// <param name="parameters">Valor del token</param>
        /// <returns>Tares ejecución</returns>
        private async Task ActionEvent_OkOTPCommand(object parameters)
        {
            // The loading popup opens before validation; SwitchNextContainer closes it when the
            // flow advances to another panel.
            await UtilitiesCoreWalletExtension.CallControlLoadingPopUp("Validando datos de usuario...");

            // The parameter is the OTP keypad control, and its entered token is stored so
            // OTPValidation can send it to the service.
            UserDataCredito.CodeOTP = ((ViewTecladoValidacionOTP)parameters).OTPTokenEntered;
            await OTPValidation();
        }

        /// <summary>
        /// Método que guarda el estado de la sesión y regresa a la página principal
        /// </summary>
        /// <param name="obj">Evento objeto</param>
        private void ActionEvent_EntiendoCommand(object obj)
        {
            // The flag stays false unless an OTP or questionnaire validation succeeded before this
            // button was reached.
            Preferences.Set("ActiveSession", _successfulProcess);
            Helpers.AppNavigationPage.SetMainPage();
        }

        /// <summary>
        /// Método que realiza diferentes consultas según el paso actual del step progress bar
        /// </summary>
        /// <param name="parameters">Evento del uss control</param>
        /// <returns>Tared ejecución</returns>
        private async Task ActionEvent_NextCommand(object parameters)
        {
            try
            {
                // Incomplete or malformed fields return before the loading popup opens, so nothing
                // is left showing. Only a missing terms acceptance throws, and it reaches the
                // AppNotificationException handler below.
                if (!CheckMandatoryFields())
                {
                    return;
                }

                await UtilitiesCoreWalletExtension.CallControlLoadingPopUp("Validando datos de usuario...");

                // Kept for SwitchNextStep and SwitchNextContainer, which run later in the chain
                // and find the bar and panels by child position in this Grid.
                _pageStepProgressBar = (Grid)parameters;

                if (UserDataCredito != null)
                {
                    // Step 0 starts identity validation from the entered data, and step 1 submits
                    // the questionnaire answers. Any other step value does nothing here.
                    switch (_step)
                    {
                        case 0:
                            await IdentityValidation();
                            break;

                        case 1:
                            await ValidateQuestionnaire();
                            break;
                    }
                }
            }
            catch (AppNotificationException ex)
            {
                // Business errors are reported as a popup whose close action is TryAgain. These
                // include a missing terms acceptance, no attempts left and unanswered questions.
                await BaseViewModel.ManageTraceException(new ParamsTraceErrorApp
                {
                    ClosePageAction = TryAgain,
                    AppNotificationException = ex,
                    IsPagePopUp = true
                });
            }
            catch (System.Exception ex)
            {
                // Any other failure goes through the generic handler with the same TryAgain close
                // action. This includes the ArgumentNullException raised for an empty or malformed
                // questionnaire and an unknown verification type.
                await BaseViewModel.BuildExpetionGlobal(ex, "StepProgressBarAutenticationPageViewModel() =>  ActionEvent_NextCommand()",
                                                TryAgain, "¡Error! Problema para validar datos de identidad ingresados");
            }
        }

        /// <summary>
        /// Método que valida que los controles de corre, telefono, tipo y número de identificación tenga valores
        /// </summary>
        /// <returns>True o False</returns>
        private bool CheckMandatoryFields()
        {
            // Phone and email must both be present, and neither of the bound invalid flags may be
            // raised.
            if (!String.IsNullOrEmpty(UserDataCredito.PhoneNumber) && !String.IsNullOrEmpty(UserDataCredito.Email))
            {
                if (InvalidPhone || InvalidEmail)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            #region Validar email formato
            // Case-insensitive match of a local part, an @ and dotted domain labels, anchored at
            // both ends. The one-second timeout makes a runaway match throw
            // RegexMatchTimeoutException, which the generic catch of the Next command handles.
            var expresion = new Regex(@"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(1000));

            if (!expresion.IsMatch(UserDataCredito.Email))
            {
                return false;
            }
            #endregion

            #region Validar celular debe tener 10 caracteres
            // The phone number must be exactly 10 characters long; only its length is checked.
            if (UserDataCredito.PhoneNumber.Length != 10)
            {
                return false;
            }
            #endregion

            #region Validar que la fecha de expedición este en el formato correcto
            // The date is checked after email and phone and is rewritten in place, so
            // IdentityValidation copies the normalized dd/MM/yyyy form into the cached profile.
            InvalidIssueDate = false;
            if (!string.IsNullOrEmpty(UserDataCredito.ExpeditionDate))
            {
                string format = @"d/M/yyyy";
                DateTime result;

                // Parsing and reformatting turns a picker value such as "5/3/2020" into
                // "05/03/2020"; "d/M/yyyy" takes days and months of one or two digits.
                if (DateTime.TryParseExact(UserDataCredito.ExpeditionDate, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                {
                    UserDataCredito.ExpeditionDate = string.Format("{0:D2}/{1:D2}/{2}", result.Day, result.Month, result.Year);
                }
                else
                {
                    InvalidIssueDate = true;
                    return false;
                }
            }
            else
            {
                InvalidIssueDate = true;
                return false;
            }
            #endregion

            #region Validar Accept Terms And Condictions
            // Unlike the earlier checks, a missing terms acceptance throws, so the user gets a
            // message instead of a silent return.
            if (!UserDataCredito.AcceptTermsAndConditions)
            {
                throw new AppNotificationException(@"Error terminos y condiciones es obligatorio")
                {
                    Source = "StepProgressBarAutenticationPageViewModel() => CheckMandatoryFields()",
                    ErrorType = Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators.ErrorTypeAppNotification.ErrPersonalized,
                    ErrorCode = MessageCodeSolvitor.AcceptTermsConditions,
                };
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Método que consulta en lo servicios web si un cliente tiene intentos para validar su identidad
        /// </summary>
        /// <returns>Tarea ejecución</returns>
        private async Task IdentityValidation()
        {
            // The attempt check comes first. When it fails, nothing is registered or saved and an
            // AttemptsPassed notification is thrown instead.
            if (await UtilitiesCoreWallet.IdentityValidationAttempts())
            {
                // Terms acceptance is registered and the issue date is saved into the cached
                // authenticated profile before the validation service is called.
                await ReportAcceptanceTermsAndConditions();
                UserProfile userProfile = Helpers.Utilities.UtilitiesCachedData.GetAuthenticatedUserProfile();
                userProfile.DocumentIssueDate = UserDataCredito.ExpeditionDate;
                Helpers.Utilities.UtilitiesCachedData.SaveAuthenticatedUserProfile(userProfile);

                // The returned code must be stored before OTPTransactionStart, because that call
                // reads UserDataCredito.UserValidationCode. So do all later service calls: OTP
                // generation, OTP validation, and the questionnaire request and validation.
                var userValidationCode = await UtilitiesCoreWallet.IdentityValidation();
                UserDataCredito.UserValidationCode = userValidationCode;
                await OTPTransactionStart();
            }
            else
            {
                throw new AppNotificationException()
                {
                    Source = "StepProgressBarAutenticationPageViewModel() =>  IdentityValidation()",
                    ErrorCode = MessageCodeSolvitor.AttemptsPassed,
                    Observations = @"Resultado al verificar en el servicio web si una persona tiene intentos para validar su identidad con Datacredito ",
                    ErrorType = Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators.ErrorTypeAppNotification.ErrOperationWs,
                };
            }
        }

        /// <summary>
        /// Método que invoca el servicio que valida el flujo para generar los posibles métodos de verificación
        /// </summary>
        /// <returns>Tarea día ejecución</returns>
        private async Task OTPTransactionStart()
        {
            UtilitiesCoreWallet.UserVerificationType userVerificationType =
                       await UtilitiesCoreWallet.IdentityValidation_OTPTransactionStart(UserDataCredito.UserValidationCode);

            // The service chooses the verification route. A type other than OTP or Questionnaire
            // throws NotImplementedException, which the generic handler of the Next command
            // reports.
            switch (userVerificationType)
            {
                case UtilitiesCoreWallet.UserVerificationType.OTP:
                    await GenerateOTPCode();
                    break;

                // The questionnaire route asks for the questions, as GenerateOTPCode's own
                // fall-back does.
                case UtilitiesCoreWallet.UserVerificationType.Questionnaire:
                    await QuestionnaireRequest();
                    break;

                default:
                    throw new NotImplementedException($"Tipo de verificación de usuario no implementada: {userVerificationType}");
            }
        }

        /// <summary>
        /// Método que invoca el servicio que valida si el número del celular es una número virtual
        /// </summary>
        /// <returns>Tarea ejecución</returns>
        private async Task GenerateOTPCode()
        {
            var resultGenerateOTP = await UtilitiesCoreWallet.GenerateTokenOTP(UserDataCredito.PhoneNumber, UserDataCredito.UserValidationCode, false);

            // The service result is untyped. A UserVerificationType result sends the flow to the
            // questionnaire, a bool result advances to the next step and panel, and any other
            // value changes nothing on screen.
            if (resultGenerateOTP is UtilitiesCoreWallet.UserVerificationType)
            {
                await QuestionnaireRequest();
            }
            else if (resultGenerateOTP is bool)
            {
                // From step 0 and panel 0 this moves to step 1 and panel 1, which is where the OTP
                // command is used next.
                SwitchNextStep();
                SwitchNextContainer();
            }
        }

        /// <summary>
        /// Método que invoca el servicio que valida el token OTP
        /// </summary>
        /// <returns>Tarea ejecución</returns>
        private async Task OTPValidation()
        {
            // This method has its own handlers because it is reached from the OTP command, outside
            // the try block of ActionEvent_NextCommand.
            try
            {
                var resultOTPValidation = await UtilitiesCoreWallet.OTPValidation(UserDataCredito.CodeOTP, App.TransactionAppKey,
                    UserDataCredito.Email, UserDataCredito.PhoneNumber, UserDataCredito.UserValidationCode);

                // A UserVerificationType result falls back to the questionnaire with OTPWasSent
                // true. Only the panel then advances (1 to 2), while the step stays at 1 so the
                // Next button later submits the answers.
                if (resultOTPValidation is UtilitiesCoreWallet.UserVerificationType)
                {
                    await QuestionnaireRequest(true);
                }
                else if (resultOTPValidation is bool)
                {
                    // On acceptance the user data gets the device key and enrollment time, the
                    // session flag is set and the enrollment task is awaited. The view then jumps
                    // two panels (1 to 3) and the step goes from 1 to 2.
                    ProcessMessage = BaseViewModel.SelectMessageInBd(MessageCodeSolvitor.ValidationSuccessDataCredito);
                    UserDataCredito.OwnerUserOwnerDevice = App.TransactionAppKey;
                    UserDataCredito.EnrolledDate = DateTime.Now;
                    _successfulProcess = true;
                    await UtilitiesCoreWallet.TaskEnrolledUser(false, UserDataCredito);
                    SwitchNextStep();
                    SwitchNextContainer(true);
                }
            }
            catch (AppNotificationException ex)
            {
                await BaseViewModel.ManageTraceException(new ParamsTraceErrorApp
                {
                    ClosePageAction = TryAgain,
                    AppNotificationException = ex,
                    IsPagePopUp = true
                });
            }
            catch (System.Exception ex)
            {
                await BaseViewModel.BuildExpetionGlobal(ex, "StepProgressBarAutenticationPageViewModel() =>  OTPValidation()",
                                                       TryAgain, "¡Error! Validacion de token");
            }
        }

        /// <summary>
        /// Método que invoca el mtodo que solicita las preguntas
        /// </summary>
        /// <param name="OTPWasSent">Indica si el OTP ya fue enviado</param>
        /// <returns>Tarea ejecución</returns>
        private async Task QuestionnaireRequest(bool OTPWasSent = false)
        {
            // Both the direct questionnaire route and the OTP fall-back come through here. An
            // empty service response throws through GenerateExeptionNull, and no panel changes.
            var resultRequestQuestionary = await UtilitiesCoreWallet.QuestionnaireRequest(UserDataCredito.UserValidationCode);

            if (!string.IsNullOrEmpty(resultRequestQuestionary))
            {
                OrganizeQuestionsAndAnswers(resultRequestQuestionary);

                // Si el OTP no ha sido enviado, habilitar Done, sino ir a Enviar OTP
                if (!OTPWasSent)
                {
                    // Without an OTP round the flow is still at step 0 and panel 0, so it advances
                    // to step 1 and skips panel 1 to land on panel 2. After an OTP it is already
                    // at step 1 and panel 1, so one panel forward also reaches panel 2.
                    SwitchNextStep();
                    SwitchNextContainer(true);
                }
                else
                {
                    SwitchNextContainer();
                }
            }
            else
            {
                GenerateExeptionNull("questionary", "La propiedad, questionary, que contiene la respuesta del servicio solicitar cuestionario, tiene un valor nulo o vacío");
            }
        }

        /// <summary>
        /// Método que genera un arguments ecception
        /// </summary>
        /// <param name="propertyName">La propiedad donde sucedio el evento</param>
        /// <param name="message">Mensaje de la exepción</param>
        private void GenerateExeptionNull(string propertyName, string message)
        {
            // Always throws, so callers never continue past it. The ArgumentNullException is
            // caught by the generic handler of ActionEvent_NextCommand or OTPValidation, depending
            // on the path that led here.
            throw new ArgumentNullException(propertyName, message);
        }

        /// <summary>
        /// Método que organiza las preguntas y respuesta para que puedan ser pintadas en pantalla
        /// </summary>
        /// <param name="questionaryFormat">Cadena string con las respuestas y preguntas</param>
        private void OrganizeQuestionsAndAnswers(string questionaryFormat)
        {
            // Expects the questionnaire id, then "~", then the question data. For example,
            // "QZ~7^Pregunta A^1|Uno|2|Dos|^" yields the id "QZ" and passes the rest to
            // SeparateQuestions.
            string[] questionary = questionaryFormat.Split(Convert.ToChar("~"));

            // Any other number of parts leaves Questions and _questionnaireAnswers unchanged.
            if (questionary.Any() && questionary.Length == 2)
            {
                // A fresh answer map is created for each questionnaire, so picks made on an
                // earlier questionnaire are discarded.
                _questionnaireAnswers = new QuestionnaireAnswers { IdQuestionnaire = questionary[0], AnswerByQuestion = new Dictionary<string, string>() };
                SeparateQuestions(questionary);
            }
        }

        /// <summary>
        /// Método que separa las preguntas, para aque sean almacenadas y pintadas en pantalla
        /// </summary>
        /// <param name="questionary">Lista con las posibles respuestas a las preguntas entregadas del servicio</param>
        private void SeparateQuestions(string[] questionary)
        {
            // Fields are separated by "^". The second part of the example gives "7", "Pregunta A",
            // "1|Uno|2|Dos|" and a trailing empty string.
            List<string> questionsAndAnswers = questionary[1].Split(Convert.ToChar("^")).ToList();

            if (questionsAndAnswers.Any())
            {
                // The element after the final "^" is dropped, leaving groups of three fields: id,
                // description and answer list.
                questionsAndAnswers.RemoveAt(questionsAndAnswers.Count - 1);
                Questions = new ObservableCollection<Question>();
                SetStructureAnswers(questionsAndAnswers);
                // Height is computed only after all questions are added, and it throws when none
                // were added.
                SetHeightQuestionControl();
            }
        }

        /// <summary>
        /// Método que construye y retorna la estructura de las respuestas de la preguntas recibidas del servicio
        /// </summary>
        /// <param name="questionsAndAnswers">Lista con las posibles respuestas a las preguntas entregadas del servicio</param>
        private void SetStructureAnswers(List<string> questionsAndAnswers)
        {
            // Walks the fields in a 1-2-3 cycle carried by index. A new Question starts whenever
            // the cycle returns to 1, so each three fields build one question.
            Question question = new Question();
            int index = 1;
            foreach (string item in questionsAndAnswers)
            {
                if (index == 1)
                {
                    question = new Question();
                }

                // SetQuestions returns the next cycle position: 1 gives 2, 2 gives 3, and 3 resets
                // to 0 and then increments back to 1.
                index = SetQuestions(item, question, index);
            }
        }

        /// <summary>
        /// Construir cada pregunta con su respectiva descrción y sus posibles respuestas
        /// </summary>
        private int SetQuestions(string item, Question question, int index)
        {
            if (question == null)
            {
                question = new Question();
            }

            // Any empty field, including an empty description, aborts the whole questionnaire with
            // an ArgumentNullException.
            if (string.IsNullOrEmpty(item))
            {
                GenerateExeptionNull(nameof(item), "La propiedad, item, del questionary, que contiene la respuesta del servicio solicitar cuestionario, tiene un valor nulo o vacío");
            }

            // Position 1 is the question id, 2 its text and 3 the answer list separated by "|". In
            // the example, "7" becomes the id and "Pregunta A" the description.
            switch (index)
            {
                case 1:
                    question.Id = item;
                    break;

                case 2:
                    question.Description = item;
                    break;

                case 3:
                    string[] answers = item.Split(Convert.ToChar("|"));
                    SeparateAnswers(answers, question);
                    // Resetting to 0 makes the increment below return 1, so the caller starts a
                    // new Question with the next field.
                    index = 0;
                    break;
            }

            index++;

            return index;
        }

        /// <summary>
        /// Método que calcula el heitgh de la cantidad de respuestas que tenga la el listview de preguntas
        /// </summary>
        private void SetHeightQuestionControl()
        {
            if (Questions != null && Questions.Any())
            {
                // Reset before summing so that the height is not added to an older value. For two
                // questions of 120 each, the result is 120 + 120 + 50 = 290.
                HeightRequestQuestion = 0;

                foreach (Question question in Questions)
                {
                    HeightRequestQuestion += question.HeightRequestControl;
                }

                HeightRequestQuestion += 50;
            }
            else
            {
                GenerateExeptionNull(nameof(Questions), "La propiedad, Questions, que contiene las preguntas extraidas en la respuesta del servicio, es nula o esta vacío");
            }
        }

        /// <summary>
        /// Método que separa las posibles respuestas de cada pregunta a partir del separador |
        /// Al mismo tiempo estructura la respuestas para que sean pintadas en el control
        /// </summary>
        /// <param name="answers">Lista con las posibles respuestas a las preguntas entregadas del servicio</param>
        private void SeparateAnswers(string[] answers, Question question)
        {
            // Only an odd number of "|" parts is accepted. "1|Uno|2|Dos|" splits into five parts
            // (1, Uno, 2, Dos and an empty tail), and (5 - 1) % 2 is 0. With an even count, the
            // question is not added to Questions at all.
            if ((answers.Length - 1) % 2 == 0)
            {
                if (question != null)
                {
                    IterateAnswers(answers, question);
                }
                else
                {
                    throw new ArgumentNullException(nameof(answers), "La propiedad, question del questionary que contiene la respuesta del servicio solicitar cuestionario, tiene un valor nulo o vacío");
                }
            }
        }

        private void IterateAnswers(string[] answers, Question question)
        {
            question.Answers = new ObservableCollection<Answer>();
            Answer answer = null;

            for (int i = 0; i < answers.Length; i++) // Recorre respuestas de una pregunta
            {
                // Even positions start an answer with its own id and the question id, and odd
                // positions fill in its text. The final even-position element has no text after
                // it, so the answer it starts is never added; the example therefore yields answers
                // 1 and 2 only.
                if (i % 2 == 0)
                {
                    answer = new Answer();
                    answer.Id = answers[i];
                    answer.IdQuestion = question.Id;
                }
                else
                {
                    CheckIfAnswerExist(answers, answer, i, ref question);
                }
            }

            Questions.Add(question);
        }

        private void CheckIfAnswerExist(string[] answers, Answer answer, int iteration, ref Question question)
        {
            if (answer != null)
            {
                // Answer text is lowercased ("Uno" becomes "uno"). Each answer gets its own
                // command, which records the tap in SelectItemCommand_Execute.
                answer.Description = answers[iteration].ToLower();
                answer.SelectItemCommand = new Command(async (object obj) => await SelectItemCommand_Execute(obj));
                question.Answers.Add(answer);
            }
            else
            {
                throw new ArgumentNullException(nameof(answers), "La propiedad, answer del questionary que contiene la respuesta del servicio solicitar cuestionario, tiene un valor nulo o vacío");
            }
        }

        /// <summary>
        /// Método que se invoca al tocar algún item de respuestas de los listview que lo tienen
        /// </summary>
        /// <param name="obj">Objeto</param>
        /// <returns>Tarea ejecución</returns>
        private async Task SelectItemCommand_Execute(object obj)
        {
            try
            {
                // Taps toggle per question. Tapping the stored answer clears it, tapping another
                // answer of the same question replaces it, and a first tap adds it, so the map
                // holds at most one answer per question id.
                Answer answerSelected = (Answer)obj;

                // Si contiene la respuesta de esa pregunta
                if (_questionnaireAnswers.AnswerByQuestion.Any(x => x.Key == answerSelected.IdQuestion))
                {
                    // Si contiene el id de la respuesta
                    if (_questionnaireAnswers.AnswerByQuestion.First(x => x.Key == answerSelected.IdQuestion).Value == answerSelected.Id)
                    {
                        // Removing the entry makes the question count as unanswered again in
                        // ValidateQuestionnaire.
                        _questionnaireAnswers.AnswerByQuestion.Remove(answerSelected.IdQuestion);
                    }
                    else
                    {
                        _questionnaireAnswers.AnswerByQuestion[answerSelected.IdQuestion] = answerSelected.Id;
                    }
                }
                else
                {
                    _questionnaireAnswers.AnswerByQuestion.Add(answerSelected.IdQuestion, answerSelected.Id);
                }
            }
            catch (System.Exception ex)
            {
                await BaseViewModel.BuildExpetionGlobal(ex, "StepProgressBarAutenticationPageViewModel() => SelectItemCommand_Execute()",
                                                       TryAgain, "¡Error! Al procesar la opción seleccionada, ha surgido un evento no controlado.");
            }
        }

        /// <summary>
        /// Método que envía las respuesta selccionadas para la validacion de las mismas
        /// </summary>
        /// <returns>Tarea ejecución</returns>
        private async Task ValidateQuestionnaire()
        {
            // Each displayed question needs an entry. Since the map keys are the ids of these same
            // questions, equal counts mean every question was answered.
            if (!_questionnaireAnswers.AnswerByQuestion.Any() || _questionnaireAnswers.AnswerByQuestion.Count != Questions.Count)
            {
                throw new AppNotificationException(@"Error, todas las respuestas son obligatorias")
                {
                    Source = "StepProgressBarAutenticationPageViewModel() => ValidateQuestionnaire()",
                    ErrorType = Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators.ErrorTypeAppNotification.ErrPersonalized,
                    ErrorCode = MessageCodeSolvitor.RequieredAllAnswers
                };
            }

            await SetQuestionsUser();
        }

        /// <summary>
        /// Método que organiza las respuestas seleccionadas y que son estructuradas según lo recibido del servicio
        /// </summary>
        /// <returns>Tarea ejecución</returns>
        private async Task SetQuestionsUser()
        {
            StringBuilder sb = new StringBuilder();
            string result;

            // Builds the questionnaire id, "~", then the question and answer ids joined by "^",
            // mirroring the incoming format. For questionnaire "QZ" with answers 7→1 and 8→3, the
            // string is "QZ~7^1^8^3".
            foreach (KeyValuePair<string, string> item in _questionnaireAnswers.AnswerByQuestion)
            {
                if (string.IsNullOrEmpty(sb.ToString()))
                {
                    sb.Append($"{_questionnaireAnswers.IdQuestionnaire}~{item.Key}^{item.Value}");
                }
                else
                {
                    sb.Append($"^{item.Key}^{item.Value}");
                }
            }

            result = sb.ToString();

            if (!string.IsNullOrEmpty(result))
            {
                bool correctAnswers = await UtilitiesCoreWallet.QuestionnaireValidation(UserDataCredito.UserValidationCode, result,
                            App.TransactionAppKey, UserDataCredito.Email, UserDataCredito.PhoneNumber);

                // The popup is closed before the result panel is switched. The enrollment task
                // runs only for correct answers, after the message and panel change have been
                // posted.
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                NextStepToValidAsnwers(correctAnswers);
                if (correctAnswers)
                    await UtilitiesCoreWallet.TaskEnrolledUser(false, UserDataCredito);
            }
            else
            {
                GenerateExeptionNull("formatAnswerQuestionnaire", "error variable formatAnswerQuestionnaire vacia");
            }
        }

        /// <summary>
        /// Método que consulta si las pregunta fueron respondidas correctamente y actualiza 
        /// el step progress bar con texto y color de aceptación o negación
        /// </summary>
        /// <param name="correctAnswers">Respuestas seleccionadas como correctas</param>
        private void NextStepToValidAsnwers(bool correctAnswers)
        {
            // Both outcomes advance one step and one panel (step 1 to 2, panel 2 to 3); only the
            // message and the session flag differ.
            if (correctAnswers)
            {
                ProcessMessage = BaseViewModel.SelectMessageInBd(MessageCodeSolvitor.ValidationSuccessDataCredito);
                UserDataCredito.OwnerUserOwnerDevice = App.TransactionAppKey;
                UserDataCredito.EnrolledDate = DateTime.Now;
                _successfulProcess = true;
            }
            else
            {
                _successfulProcess = false;
                ProcessMessage = @"Algunas de las respuestas no son correctas. Inténtalo nuevamente o acércate a nuestras sedes Solvitor: Av. Ejemplo 1, Calle Ejemplo 2, Sede Norte, Sede Sur y/o Sede Centro.";
            }
            SwitchNextStep();
            SwitchNextContainer();
        }

        /// <summary>
        /// Método que cambia el colo de las bolas en el step progress bar
        /// </summary>
        private void SwitchNextStep()
        {
            // All view changes are posted to the main thread, so _step is incremented when that
            // callback runs, not when this method returns.
            Device.BeginInvokeOnMainThread(() =>
            {
                // The bar is found by position: the first child Grid of the page Grid, then that
                // Grid's first child.
                Syncfusion.XForms.ProgressBar.SfStepProgressBar stepProgressBar =
                (_pageStepProgressBar.Children[0] as Grid).Children[0] as Syncfusion.XForms.ProgressBar.SfStepProgressBar;
                _step++;

                // Indexes past 2 only advance the counter. For index 1 or 2, the new step is
                // marked active and colored with the given hex value, and the previous step's icon
                // turns white.
                if (_step <= 2)
                {
                    Syncfusion.XForms.ProgressBar.StepView stepViewPrevious = stepProgressBar.Children[_step - 1] as Syncfusion.XForms.ProgressBar.StepView;
                    Syncfusion.XForms.ProgressBar.StepView stepViewCurrent = stepProgressBar.Children[_step] as Syncfusion.XForms.ProgressBar.StepView;
                    stepViewCurrent.Status = Syncfusion.XForms.ProgressBar.StepStatus.Active;
                    (stepViewPrevious.ImageSource as FontImageSource).Color = Color.White;
                    (stepViewCurrent.ImageSource as FontImageSource).Color = Color.FromHex("#ff6600");
                }
            });
        }

        /// <summary>
        /// Método siguiente container
        /// </summary>
        private void SwitchNextContainer(bool skipcontainer = false)
        {
            // Closes the loading popup on the main thread first, so each route that advances a
            // panel also dismisses the popup opened by the Next or OTP command.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                Grid grid = (_pageStepProgressBar.Children[1] as ContentView).Content as Grid;

                // Only indexes up to 3 move. The current panel is hidden before the index advances
                // and the new one is shown, so one panel is visible after each call.
                if (_container <= 3)
                {
                    (grid.Children[_container] as Grid).IsVisible = false;

                    // A skip of two passes over the panel in between: from 0 to 2 when no OTP was
                    // sent, or from 1 to 3 after an accepted OTP.
                    if (skipcontainer)
                    {
                        _container += 2;
                    }
                    else
                    {
                        _container++;
                    }

                    (grid.Children[_container] as Grid).IsVisible = true;
                }
            });
        }

        /// <summary>
        /// Método de confirmación de aceptación de terminos y condiciones
        /// </summary>
        /// <returns>Task</returns>
        private async Task ReportAcceptanceTermsAndConditions()
        {
            // Runs only when a cached account exists. The document type is matched by comparing
            // its name with the account's DocumentType text, and an unmatched name leaves
            // DocumentType null in the request.
            if (ValidateTermsAndConditions)
            {
                UserAccountData userAccount = Helpers.Utilities.UtilitiesCachedData.GetUserAccount();

                if (userAccount != null)
                {
                    DocumentType documentType = App.BDSQLite.SelectDocumentsTypes().Find(dt => dt.Name.Equals(userAccount.DocumentType.ToString()));

                    UserInfo user = new UserInfo()
                    {
                        DocumentType = documentType?.OwnersDocumentsTypesId.ToString(),
                        DocumentNumber = userAccount.DocumentNumber,
                        TermsAndConditionsDate = DateTime.Now
                    };

                    // Registration is followed by a sync of the user tables, and both are awaited
                    // before IdentityValidation continues.
                    await UtilitiesCoreWallet.RegisterTermsAndConditions(user);
                    await UtilitiesCoreWallet.ManageSynchronizationUserTables();
                }
            }
        }

        /// <summary>
        /// Método que invoca evento para salir de la sesión
        /// </summary>
        private void TryAgain()
        {
            // This is the close action handed to every error handler in the class; ending the
            // session is posted to the main thread.
            Device.BeginInvokeOnMainThread(() => App.EndSesionManualApp());
        }
    }
}
