/*
 * Drives an onboarding page that collects a phone number, an email and an identity document issue
 * date, and presents security questions that are answered by tapping one of their answers. The
 * constructor builds the question list from templates made in code, sets the date picker limits
 * and the step progress bar, and marks the first step as in progress. Entry handlers check input
 * as it is typed and write messages into the matching labels, while the date picker writes the
 * chosen date into the view model's UserDataCredito. Answer taps keep a list of highlighted answer
 * frames, at most one per question, and recolor frames as they are selected or cleared. Back
 * navigation in either form ends the session instead of returning.
 */
using Acr.UserDialogs;
using BilleteraMovil.Resources.Img;
using BilleteraMovil.ViewModels._1_Login.DataCredito;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Services;
using Syncfusion.XForms.Pickers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views._1_Login.DataCredito
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StepProgressBarAutenticationPage : ContentPage
    {
        /// <summary>
        /// Holds the current step index; the constructor sets it to 0.
        /// </summary>
        private int step { get; set; }

        /// <summary>
        /// Answer frames currently highlighted, at most one per question, identified by the hidden
        /// IdQuestion label at child index 0 of each frame's grid.
        /// </summary>
        private System.Collections.Generic.List<Frame> selectedAnswers;

        public StepProgressBarAutenticationPage()
        {
            InitializeComponent();
            // Questions use a template built in code by CreateQuestionTemplate, which nests the
            // answer template, so the tap handler can rely on the exact child order of each answer
            // grid.
            questionsCollectionView.ItemTemplate = new DataTemplate(CreateQuestionTemplate);
            txtIdentificationIssueDate.Text = Convert.ToDateTime(
                    txtIdentificationIssueDate.Text)
                .ToString("dd/MM/yyyy");

            TasksGeneral.SetBarNavigationPage("#ff6600", "#ffffff");
            step = 0;
            selectedAnswers = new System.Collections.Generic.List<Frame>();
            // The field starts with today's date so it matches the picker, whose date is also set
            // to today below.
            txtIdentificationIssueDate.Text = System.DateTime.Now.ToString("dd/MM/yyyy");
            //Colocar fecha actual en el campo de fecha de expedicion del documento de identidad
            pickerIdentificationIssueDate.Date = System.DateTime.Now;
            // Capping at today blocks a future issue date; with the minimum below, the allowed
            // range is the last 100 years.
            pickerIdentificationIssueDate.MaximumDate = System.DateTime.Now;
            //Se limita el delta de años antes para expedir el documento de identidad
            pickerIdentificationIssueDate.MinimumDate = System.DateTime.Now.AddYears(-100);

            //Posicionando el teclado
            DisplayInfo deviceDisplay = DeviceDisplay.MainDisplayInfo;
            // MainDisplayInfo.Height is in physical pixels, so the 1400 threshold depends on
            // screen density as well as size; taller screens get a 460 height for UCOtp.
            var deviceheight = deviceDisplay.Height;
            if (deviceheight > 1400)
            {
                UCOtp.HeightRequest = 460;
            }
            AssignStepperIndicatorProperties();
            //set the startup step
            (stepProgressBar.Children[0] as Syncfusion.XForms.ProgressBar.StepView).Status = Syncfusion.XForms.ProgressBar.StepStatus.InProgress;
            // Sets the current thread's culture to invariant, so later date formatting on this
            // thread, such as in the OK handler, uses "/" as the separator whatever the device
            // locale.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // Hides the navigation bar back button; the hardware button is handled by
            // OnBackButtonPressed.
            NavigationPage.SetHasBackButton(this, false);
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the page is not popped and the
            // session is ended instead.
            App.EndSesionManualApp();
            return true;
        }

        /// <summary>
        /// ONBOARD
        /// Cargar propiedades de los markers y Step View en el onboar superior todos los pasos
        /// </summary>
        public void AssignStepperIndicatorProperties()
        {

            // A zero duration makes step status changes appear at once, with no animated progress
            // line.
            this.stepProgressBar.ProgressAnimationDuration = 0;

            // All three states use the same marker size (45) and content size (20), so markers
            // keep their size when a step changes status.
            this.stepProgressBar.NotStartedStepStyle.MarkerSize = 45;

            this.stepProgressBar.InProgressStepStyle.MarkerSize = 45;

            this.stepProgressBar.CompletedStepStyle.MarkerSize = 45;

            this.stepProgressBar.NotStartedStepStyle.MarkerContentSize = 20;

            this.stepProgressBar.InProgressStepStyle.MarkerContentSize = 20;

            this.stepProgressBar.CompletedStepStyle.MarkerContentSize = 20;

            this.stepProgressBar.InProgressStepStyle.FontColor = Xamarin.Forms.Color.FromHex("#ff6600");

            this.stepProgressBar.InProgressStepStyle.MarkerFillColor = Xamarin.Forms.Color.FromHex("#FFFFFF");

            this.stepProgressBar.InProgressStepStyle.MarkerStrokeColor = Xamarin.Forms.Color.FromHex("#ff6600");

            this.stepProgressBar.NotStartedStepStyle.FontColor = Xamarin.Forms.Color.Gray;

            this.stepProgressBar.NotStartedStepStyle.MarkerFillColor = Xamarin.Forms.Color.FromHex("#DADADA");

            this.stepProgressBar.InProgressStepStyle.ProgressLineColor = Xamarin.Forms.Color.FromHex("#ff6600");

            this.stepProgressBar.NotStartedStepStyle.MarkerStrokeColor = Xamarin.Forms.Color.FromHex("#DADADA");

            this.stepProgressBar.CompletedStepStyle.FontColor = Xamarin.Forms.Color.FromHex("#ff6600");

            this.stepProgressBar.CompletedStepStyle.MarkerFillColor = Xamarin.Forms.Color.FromHex("#ff6600");

            this.stepProgressBar.CompletedStepStyle.ProgressLineColor = Xamarin.Forms.Color.FromHex("#ff6600");

            this.stepProgressBar.CompletedStepStyle.MarkerStrokeColor = Xamarin.Forms.Color.FromHex("#ff6600");
        }

        private void Tap2GestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Toggles the picker, so a second tap closes it if it is already open.
            pickerIdentificationIssueDate.IsOpen = !pickerIdentificationIssueDate.IsOpen;
        }

        private void txtPhoneNumber_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Text changes are handled; other property notifications on the entry are
            // ignored.
            if (e.PropertyName.Equals("Text"))
            {
                if (!string.IsNullOrEmpty((sender as Entry).Text))
                {
                    var text = (sender as Entry).Text;
                    var arry = text.ToCharArray();

                    // Exactly 10 characters clears the message, and 1 to 9 characters show "Campo
                    // inválido". Text longer than 10 matches none of the branches and leaves the
                    // message as it was.
                    if (text.Length == 10)
                    {
                        txtPhoneRequired.Text = string.Empty;
                    }
                    else if (text.Length >= 1 && text.Length < 10)
                    {
                        txtPhoneRequired.Text = "Campo inválido";
                    }
                    else if (text.Length == 0)
                    {
                        txtPhoneRequired.Text = "* Campo requerido";
                    }

                    // Any text whose first character is not '3' is wiped, e.g. typing "2" empties
                    // the entry; the resulting empty Text raises this handler again, which then
                    // skips because the text is empty.
                    if (arry[0] != '3')
                    {
                        txtPhoneNumber.Text = string.Empty;
                    }
                }
            }
        }

        private void txtEmail_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Text"))
            {
                // Empty text skips the check, so the previous message and color stay as they were.
                if (!string.IsNullOrEmpty((sender as Entry).Text))
                {
                    var text = (sender as Entry).Text;
                    var regex = new Regex(@"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(1000));
                    // Invalid addresses get the default text color and an error message; valid
                    // ones turn the accent color.
                    if (!regex.IsMatch(text))
                    {
                        txtEmailRequired.Text = "* Formato invalido";
                        txtEmail.TextColor = Xamarin.Forms.Color.Default;
                    }
                    else
                    {
                        txtEmailRequired.Text = string.Empty;
                        txtEmail.TextColor = Xamarin.Forms.Color.FromHex("#ff6600");
                    }
                }
            }
        }

        private void txtIdentificationIssueDate_Focused(object sender, FocusEventArgs e)
        {
            //Se pinta el letrero que dice día/mes/año
            txtIdentificationIssueDateRequired.Text = "* Campo requerido (día/mes/año)";
            // Clears the field and toggles the picker; the text is filled again only when OK is
            // pressed.
            txtIdentificationIssueDate.Text = string.Empty;
            pickerIdentificationIssueDate.IsOpen = !pickerIdentificationIssueDate.IsOpen;
        }

        private void pickerIdentificationIssueDate_OkButtonClicked(
            object sender,
            DateChangedEventArgs e)
        {
            // Expects BindingContext to be StepProgressBarAutenticationPageViewModel; the local
            // name step hides the step field inside this method.
            StepProgressBarAutenticationPageViewModel step = BindingContext as
            StepProgressBarAutenticationPageViewModel;
            // The view model's ExpeditionDate is the stored value and the entry only mirrors it,
            // e.g. a picked date shows as "05/03/2010".
            step.UserDataCredito.ExpeditionDate = (sender as SfDatePicker).Date.ToString("dd/MM/yyyy");
            txtIdentificationIssueDate.Text = step.UserDataCredito.ExpeditionDate;
            txtIdentificationIssueDate.TextColor = Xamarin.Forms.Color.FromHex("#ff6600");
            // Replaces the required warning set on focus with a neutral format hint.
            txtIdentificationIssueDateRequired.Text = "día/mes/año";
            txtIdentificationIssueDateRequired.TextColor = Xamarin.Forms.Color.LightSlateGray;
        }

        private void pickerIdentificationIssueDate_CancelButtonClicked(
            object sender, DateChangedEventArgs e)
        {
            // Removing focus means the next tap on the entry fires Focused again and reopens the
            // picker.
            txtIdentificationIssueDate.Unfocus();
        }

        private void pickerIdentificationIssueDate_Closed(object sender, EventArgs e)
        {
            txtIdentificationIssueDate.Unfocus();
        }

        private async void TapGestureRecognizer_AcceptTermsAndConditions(object sender, EventArgs e)
        {
            // Shows the loading popup before the terms popup is created and pushed.
            await Helpers.Extension.UtilitiesCoreWalletExtension.CallControlLoadingPopUp("Cargando...");
            PopUpTermsAndConditions popUpTermsAndConditions = new PopUpTermsAndConditions();
            popUpTermsAndConditions.Animation = new ScaleAnimation
            {
                PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Bottom,
                PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Center,
                EasingIn = Easing.BounceIn,
                EasingOut = Easing.CubicOut
            };
            // Tapping outside the popup dismisses it.
            popUpTermsAndConditions.CloseWhenBackgroundIsClicked = true;
            await PopupNavigation.Instance.PushAsync(popUpTermsAndConditions, true);
        }

        /// <summary>
        /// Metodo seleccionar respuesta
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The sender is an answer Frame from CreateAnswerTemplate; its grid children are, in
            // order, the hidden IdQuestion label, the icon and the description.
            Frame answer = (Frame)sender;

            if (selectedAnswers != null)
            {
                // Looks for an answer already selected for the same question by comparing the
                // hidden IdQuestion texts.
                Frame anotherAnswer = selectedAnswers.Find(a => ((a.Content as Grid).Children[0] as Label).Text == ((answer.Content as Grid).Children[0] as Label).Text);
                if (anotherAnswer != null)
                {
                    // The earlier selection is cleared first, which restores the white frame and
                    // the gray icon and text.
                    anotherAnswer.BorderColor = Xamarin.Forms.Color.White;
                    anotherAnswer.BackgroundColor = Xamarin.Forms.Color.White;
                    var labels = (anotherAnswer.Content as Grid).Children;
                    (labels[1] as Label).TextColor = Xamarin.Forms.Color.Gray;
                    (labels[2] as Label).TextColor = Xamarin.Forms.Color.Gray;

                    // Removes every selected frame for this question, not only the one found.
                    selectedAnswers.RemoveAll(a => ((a.Content as Grid).Children[0] as Label).Text == ((answer.Content as Grid).Children[0] as Label).Text);

                    // Comparing descriptions tells a repeat tap from a switch. Tapping the
                    // selected answer again leaves the question with no selection, while tapping
                    // another answer of the same question selects that one. Example: with answer A
                    // of question 7 selected, tapping B clears A and selects B, and tapping B
                    // again clears it.
                    if (((answer.Content as Grid).Children[2] as Label).Text != ((anotherAnswer.Content as Grid).Children[2] as Label).Text)
                    {
                        AddAnswer(answer);
                    }
                }
                else
                {
                    // No earlier selection exists for this question, so the tapped answer becomes
                    // its selection.
                    AddAnswer(answer);
                }
            }
        }

        private void AddAnswer(Frame answer)
        {
            // Selected frames use the accent color with white icon and text;
            // TapGestureRecognizer_Tapped reverses this when an answer is deselected.
            answer.BorderColor = Xamarin.Forms.Color.FromHex("#ff6600");
            answer.BackgroundColor = Xamarin.Forms.Color.FromHex("#ff6600");
            var labels = (answer.Content as Grid).Children;
            (labels[1] as Label).TextColor = Xamarin.Forms.Color.White;
            (labels[2] as Label).TextColor = Xamarin.Forms.Color.White;
            selectedAnswers.Add(answer);
        }
        private void BackButtonPressedTapped(object sender, EventArgs e)
        {
            // Behaves like the hardware back button: the session ends.
            App.EndSesionManualApp();
        }

        /// <summary>
        /// Plantilla de cada pregunta con su lista de respuestas
        /// </summary>
        private View CreateQuestionTemplate()
        {
            var questionGrid = new Grid();
            // Row 0 holds the question text and row 1 its answers.
            questionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            questionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var lblQuestion = new Label
            {
                FontSize = 12,
                MaxLines = 7,
                TextColor = Xamarin.Forms.Color.FromHex("#4E4A4A"),
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            // Bound to each question item's Description; the answers below bind to the same item's
            // Answers and HeightRequestControl.
            lblQuestion.SetBinding(Label.TextProperty, "Description", BindingMode.TwoWay);
            Grid.SetRow(lblQuestion, 0);
            questionGrid.Children.Add(lblQuestion);

            var emptyGrid = new Grid();
            var imgEmpty = new Image
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            imgEmpty.Source = (ImageSource)new ImageResources
            {
                Source = "BilleteraMovil.Resources.Img.ic_action_file_empty.png"
            }.ProvideValue(null);
            emptyGrid.Children.Add(imgEmpty);

            var lblEmpty = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = "CompanyCompLightCompFont",
                Text = "No se encontraron respuestas asociadas a esta pregunta"
            };
            lblEmpty.SetDynamicResource(Label.TextColorProperty, "colorPrimary");
            emptyGrid.Children.Add(lblEmpty);

            // EmptyView shows the image and message when the question's Answers is empty.
            var answersView = new CollectionView
            {
                Margin = new Thickness(5),
                SelectionMode = SelectionMode.None,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                EmptyView = emptyGrid,
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical)
                {
                    VerticalItemSpacing = 15
                },
                ItemTemplate = new DataTemplate(CreateAnswerTemplate)
            };
            answersView.SetBinding(ItemsView.ItemsSourceProperty, "Answers", BindingMode.TwoWay);
            // The height comes from the question item, so each answer list is sized per question.
            answersView.SetBinding(VisualElement.HeightRequestProperty, "HeightRequestControl", BindingMode.TwoWay);
            Grid.SetRow(answersView, 1);
            questionGrid.Children.Add(answersView);

            return questionGrid;
        }

        /// <summary>
        /// Plantilla de cada respuesta seleccionable
        /// </summary>
        private object CreateAnswerTemplate()
        {
            var answerFrame = new Frame
            {
                Margin = new Thickness(10, 0),
                Padding = new Thickness(10, 6),
                HasShadow = false,
                CornerRadius = 15,
                BorderColor = Xamarin.Forms.Color.White,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Xamarin.Forms.Color.White
            };

            // Each answer frame raises TapGestureRecognizer_Tapped to set the colors and also runs
            // the answer item's SelectItemCommand, with the item itself as the parameter.
            var tapAnswer = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tapAnswer.Tapped += TapGestureRecognizer_Tapped;
            tapAnswer.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            tapAnswer.SetBinding(TapGestureRecognizer.CommandProperty, "SelectItemCommand");
            answerFrame.GestureRecognizers.Add(tapAnswer);

            var answerGrid = new Grid { Padding = new Thickness(0) };
            answerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            answerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Must stay the first child, because the tap handler matches questions on Children[0].
            // It is hidden and shares column 0 with the icon.
            var lblIdQuestion = new Label { IsVisible = false };
            lblIdQuestion.SetBinding(Label.TextProperty, "IdQuestion", BindingMode.TwoWay);
            Grid.SetColumn(lblIdQuestion, 0);
            answerGrid.Children.Add(lblIdQuestion);

            var lblIcon = new Label
            {
                FontSize = 22,
                Text = "\uDB83\uDEC3",
                TextColor = Xamarin.Forms.Color.Gray,
                FontFamily = "MaterialFontFamily",
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // The icon is child 1 and the description is child 2; AddAnswer and the deselect path
            // recolor them by index.
            Grid.SetColumn(lblIcon, 0);
            answerGrid.Children.Add(lblIcon);

            var lblDescription = new Label
            {
                Margin = new Thickness(5, 0, 0, 0),
                MaxLines = 2,
                FontSize = 12,
                TextColor = Xamarin.Forms.Color.Gray,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                BackgroundColor = Xamarin.Forms.Color.Transparent,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The description text is also compared in TapGestureRecognizer_Tapped to tell whether
            // the same answer was tapped again.
            lblDescription.SetBinding(Label.TextProperty, "Description", BindingMode.TwoWay);
            Grid.SetColumn(lblDescription, 1);
            answerGrid.Children.Add(lblDescription);

            answerFrame.Content = answerGrid;
            return answerFrame;
        }
    }
}
