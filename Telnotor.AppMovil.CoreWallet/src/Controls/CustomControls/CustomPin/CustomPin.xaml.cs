using Rg.Plugins.Popup.Services;
using Syncfusion.XForms.TextInputLayout;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Telnotor.AppMovil.CoreWallet.Controls.CustomControls.CustomPin
{
    /// <summary>
    /// A custom control for entering and validating a PIN.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomPin : ContentView
    {
        /// <summary>
        /// Bindable property for the length of the PIN.
        /// </summary>
        public static readonly BindableProperty PinLengthProperty =
            BindableProperty.Create(nameof(PinLength), typeof(int), typeof(CustomPin), 0, BindingMode.TwoWay, null, HandlePinLengthChanged);

        /// <summary>
        /// Bindable property for the validator function.
        /// </summary>
        public static readonly BindableProperty ValidatorProperty =
            BindableProperty.Create(nameof(Validator), typeof(Func<IList<char>, bool>), typeof(CustomPin), null, BindingMode.TwoWay);

        /// <summary>
        /// Bindable property for the asynchronous validator function.
        /// </summary>
        public static readonly BindableProperty ValidatorAsyncProperty =
            BindableProperty.Create(nameof(ValidatorAsync), typeof(Func<IList<char>, Task<bool>>), typeof(CustomPin), null, BindingMode.TwoWay);

        /// <summary>
        /// Bindable property for the title of the PIN control.
        /// </summary>
        public static readonly BindableProperty TitlePinProperty =
            BindableProperty.Create(nameof(TitlePin), typeof(string), typeof(CustomPin), null, BindingMode.TwoWay);

        /// <summary>
        /// Bindable property for the command to execute on successful PIN validation.
        /// </summary>
        public static readonly BindableProperty SuccessCommandProperty =
            BindableProperty.Create(nameof(SuccessCommand), typeof(ICommand), typeof(CustomPin), null, BindingMode.TwoWay);

        /// <summary>
        /// Bindable property for the command to execute on PIN validation failure.
        /// </summary>
        public static readonly BindableProperty ErrorCommandProperty =
            BindableProperty.Create(nameof(ErrorCommand), typeof(ICommand), typeof(CustomPin), null, BindingMode.TwoWay);

        /// <summary>
        /// Bindable property for whether the PIN's characters are masked.
        /// </summary>
        public static readonly BindableProperty IsMaskedPinProperty =
            BindableProperty.Create(nameof(IsMaskedPin), typeof(bool), typeof(CustomPin), false, BindingMode.TwoWay);

        /// <summary>
        /// Bindable property for whether the PIN is numeric or alphanumeric.
        /// </summary>
        public static readonly BindableProperty IsNumericPinProperty =
            BindableProperty.Create(nameof(IsNumericPin), typeof(bool), typeof(CustomPin), true, BindingMode.TwoWay);

        private Entry EntryFirst;

        /// <summary>
        /// Null until PinLength is first set to a positive value.
        /// </summary>
        private IList<char> EnteredPin;

        /// <summary>
        /// Keyed by the AutomationId of each box, with one character per filled box.
        /// </summary>
        private IDictionary<string, char> DirectoryPin = new Dictionary<string, char>();

        /// <summary>
        /// Gets or sets the length of the PIN.
        /// </summary>
        public int PinLength
        {
            get => (int)GetValue(PinLengthProperty);
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentException("El tamaño del pin debe ser positivo");
                }

                SetValue(PinLengthProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the validator function.
        /// </summary>
        public Func<IList<char>, bool> Validator
        {
            get => (Func<IList<char>, bool>)GetValue(ValidatorProperty);
            set => SetValue(ValidatorProperty, value);
        }

        /// <summary>
        /// Gets or sets the asynchronous validator function.
        /// </summary>
        public Func<IList<char>, Task<bool>> ValidatorAsync
        {
            get => (Func<IList<char>, Task<bool>>)GetValue(ValidatorAsyncProperty);
            set => SetValue(ValidatorAsyncProperty, value);
        }

        /// <summary>
        /// Gets or sets the title of the PIN control.
        /// </summary>
        public string TitlePin
        {
            get => (string)GetValue(TitlePinProperty);
            set => SetValue(TitlePinProperty, value);
        }

        /// <summary>
        /// Gets or sets the command to execute on successful PIN validation.
        /// </summary>
        public ICommand SuccessCommand
        {
            get => (ICommand)GetValue(SuccessCommandProperty);
            set => SetValue(SuccessCommandProperty, value);
        }

        /// <summary>
        /// Gets or sets the command to execute on PIN validation failure.
        /// </summary>
        public ICommand ErrorCommand
        {
            get => (ICommand)GetValue(ErrorCommandProperty);
            set => SetValue(ErrorCommandProperty, value);
        }

        /// <summary>
        /// Gets or sets whether the PIN's characters are masked.
        /// </summary>
        public bool IsMaskedPin
        {
            get => (bool)GetValue(IsMaskedPinProperty);
            set => SetValue(IsMaskedPinProperty, value);
        }

        /// <summary>
        /// Gets or sets whether the PIN is numeric or alphanumeric.
        /// </summary>
        public bool IsNumericPin
        {
            get => (bool)GetValue(IsNumericPinProperty);
            set => SetValue(IsNumericPinProperty, value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomPin"/> class.
        /// </summary>
        public CustomPin()
        {
            InitializeComponent();

            // EntryFirst stays null until PinLength builds the boxes. The 600 ms wait runs off the
            // UI thread and the focus call returns to it. If no box exists by then, nothing is
            // focused.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Task.Run(async () =>
                {
                    await Task.Delay(600);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Set the focus on the first entry
                        EntryFirst?.Focus();
                    });
                });
            });
        }

        /// <summary>
        /// Builds the PIN entries based on the specified PIN length.
        /// </summary>
        private void BuildPinEntries()
        {
            // The title row is hidden when TitlePin is null or empty. This is read only when the
            // boxes are rebuilt.
            TitleText.IsVisible = !string.IsNullOrEmpty(TitlePin);

            // A length change replaces all boxes, so the old ones and their text are discarded.
            PanelPin.Children.Clear();
            for (int i = 1; i <= PinLength; i++)
            {
                // MaxLength is 2 so that a character typed after an existing one stays in this box
                // long enough for FocusEntry or End_TextChanged to move or drop it. IsPassword
                // follows IsMaskedPin, so true masks the characters. AutomationId holds the
                // 1-based position that the other handlers parse or match. IsMaskedPin,
                // IsNumericPin and TitlePin are read only while building, so later changes to them
                // apply on the next length change.
                var entry = new Entry
                {
                    IsPassword = IsMaskedPin,
                    MaxLength = 2,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Keyboard = IsNumericPin ? Keyboard.Numeric : Keyboard.Text,
                    FontAttributes = FontAttributes.Bold,
                    AutomationId = i.ToString(),
                    WidthRequest = 35,
                    FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Entry)),
                };

                // Only the last box runs validation.
                if (i == PinLength)
                {
                    entry.TextChanged += End_TextChanged;
                }
                else
                {
                    entry.TextChanged += Entry_TextChanged;
                }

                entry.Focused += Entry_Focused;

                // Set the first entry as the current one.
                if (i == 1)
                {
                    EntryFirst = entry;
                }

                // Every child of PanelPin must be an SfTextInputLayout wrapping an Entry, because
                // the handlers cast to both types.
                PanelPin.Children.Add(new SfTextInputLayout
                {
                    ContainerType = ContainerType.Filled,
                    InputView = entry,
                });
            }
        }

        /// <summary>
        /// Handles the Focused event of the PIN Entry.
        /// </summary>
        /// <param name="sender">The Entry that triggered the event.</param>
        /// <param name="e">The FocusEventArgs containing information about the event.</param>
        private void Entry_Focused(object sender, FocusEventArgs e)
        {
            var entry = (Entry)sender;

            var panelChild = PanelPin.Children;

            if (!string.IsNullOrEmpty(entry.Text) && entry.Text.Length > 0)
            {
                // With the cursor after the single character, the next keystroke makes a
                // two-character text that FocusEntry splits onto the next box.
                entry.CursorPosition = 1;
            }

            // Ids are compared as numbers here, so the furthest filled box wins. Focus on any
            // other box is sent back there, which keeps entry sequential.
            var entryChilddrens = panelChild.Where(s => !string.IsNullOrEmpty(((Entry)((SfTextInputLayout)s).InputView).Text)).OrderByDescending(s => int.Parse(((Entry)((SfTextInputLayout)s).InputView).AutomationId));

            var entryChilddren = (SfTextInputLayout)entryChilddrens.FirstOrDefault();

            if (entryChilddren != null && entry.AutomationId != ((Entry)entryChilddren.InputView).AutomationId)
            {
                ((Entry)entryChilddren.InputView).Focus();
                return;
            }

            // An empty DirectoryPin means nothing has been entered, so focus is forced to box 1.
            if (entry.AutomationId != "1" && DirectoryPin.Count == 0)
            {
                var firstEntry = (SfTextInputLayout)panelChild.FirstOrDefault(s => ((Entry)((SfTextInputLayout)s).InputView).AutomationId == "1");
                ((Entry)firstEntry.InputView).Focus();
            }
        }

        /// <summary>
        /// Handles the Entry TextChanged.
        /// </summary>
        /// <param name="sender">Entry sender.</param>
        /// <param name="e">The TextChangedEventArgs containing information about the event.</param>
        private async void End_TextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            // A second character in the last box is cut back to the first one and the handler
            // returns. That assignment raises TextChanged again, and the one-character pass does
            // the rest.
            if (!string.IsNullOrEmpty(entry.Text) && entry.Text.Length >= 2)
            {
                entry.Text = entry.Text[0].ToString();
                return;
            }

            SetCharOrRemovePin(entry, true);

            // An emptied last box only steps focus back. Validation starts only when the box holds
            // a character.
            var isPin = !string.IsNullOrEmpty(entry.Text);

            if (isPin)
            {
                isPin = await GeneratePin();
            }

            if (isPin)
            {
                isPin = ValidatorAsync != null;
                if (isPin)
                {
                    isPin = await ValidatorAsync(this.EnteredPin);
                }

                // && binds tighter than ||, so Validator runs only when ValidatorAsync is missing
                // or returned false. With neither validator set, every complete PIN goes to the
                // error path.
                if (isPin || Validator != null && Validator.Invoke(this.EnteredPin))
                {
                    // The top popup on the Rg.Plugins.Popup stack is closed before SuccessCommand
                    // runs, so the command runs with the popup already gone.
                    await PopupNavigation.Instance.PopAsync(true);
                    this.ExecuteCommand(this.SuccessCommand, this.EnteredPin);
                }
                else
                {
                    if (this.ErrorCommand != null)
                    {
                        this.ExecuteCommand(this.ErrorCommand);
                    }

                    this.EnteredPin.Clear();
                }
            }
        }

        /// <summary>
        /// Executes the specified command with the entered PIN as parameter.
        /// </summary>
        /// <param name="command">The command to execute.</param>
        /// <param name="enteredPin">The entered PIN.</param>
        private void ExecuteCommand(ICommand command, IList<char> enteredPin = null)
        {
            // CanExecute receives the same parameter as Execute. ErrorCommand is called with null.
            if (command != null && command.CanExecute(enteredPin))
            {
                command.Execute(enteredPin);
            }
        }

        /// <summary>
        /// Handles the TextChanged event of the PIN entry.
        /// </summary>
        /// <param name="sender">The Entry that triggered the event.</param>
        /// <param name="e">The TextChangedEventArgs containing information about the event.</param>
        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            SetCharOrRemovePin(entry, false);
        }

        /// <summary>
        /// Sets the character in the PIN entry or removes it if empty.
        /// </summary>
        /// <param name="entry">The PIN entry.</param>
        /// <param name="isFinish">Indicates whether the PIN entry is finished.</param>
        private void SetCharOrRemovePin(Entry entry, bool isFinish)
        {
            // Clearing a box removes its character and moves focus back one box.
            if (string.IsNullOrEmpty(entry.Text) && this.DirectoryPin.Count > 0)
            {
                ManageDirectoryPin(entry, false);
                FocusEntry(entry, false);
                return;
            }

            if (!isFinish)
            {
                FocusEntry(entry, true);
            }
            else
            {
                entry.Text = entry.Text[0].ToString();
            }

            ManageDirectoryPin(entry, true);
        }

        /// <summary>
        /// Manages the directory of PIN entries.
        /// </summary>
        /// <param name="entry">The Entry that triggered the change.</param>
        /// <param name="isAdd">Indicates whether to add or remove the entry from the directory.</param>
        private void ManageDirectoryPin(Entry entry, bool isAdd)
        {
            var entryDirectory = DirectoryPin.FirstOrDefault(s => s.Key == entry.AutomationId);
            // A missing key yields a default pair whose Key is null. An existing key keeps the
            // character stored first, and a later one for the same box is not written.
            if (isAdd && string.IsNullOrEmpty(entryDirectory.Key))
            {
                DirectoryPin.Add(entry.AutomationId, entry.Text[0]);
            }
            else if (!isAdd)
            {
                // Removing an absent key does nothing.
                DirectoryPin.Remove(entry.AutomationId);
            }
        }

        /// <summary>
        /// Generates the entered PIN from the directory of PIN entries.
        /// </summary>
        /// <returns>True if the PIN text is valid and the PIN was generated; otherwise, false.</returns>
        private async Task<bool> GeneratePin()
        {
            if (!await ValidateTextPin())
            {
                return false;
            }

            this.EnteredPin.Clear();
            // Take caps the result at PinLength characters. EnteredPin is refilled in place, so
            // the list handed to SuccessCommand is this same instance.
            this.DirectoryPin.OrderBy(s => s.Key).Take(this.PinLength).ToList().ForEach(s =>
            {
                this.EnteredPin.Add(s.Value);
            });

            return true;
        }

        /// <summary>
        /// Validates the text of the PIN entries.
        /// </summary>
        /// <returns>True if the text is valid; otherwise, false.</returns>
        private async Task<bool> ValidateTextPin()
        {
            string pinText = string.Empty;
            this.DirectoryPin.OrderBy(s => s.Key).ToList().ForEach(s =>
            {
                pinText += s.Value.ToString();
            });

            // The + quantifier rejects an empty text as well. Only ASCII is accepted, so "12ñ4"
            // fails the alphanumeric check. The alert is awaited, so false is returned only after
            // the user dismisses it.
            if (IsNumericPin && new Regex("^[0-9]+$").IsMatch(pinText) == false)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", "Solo se permiten numeros", "Ok");
                return false;
            }
            else if (!IsNumericPin && new Regex("^[a-zA-Z0-9]+$").IsMatch(pinText) == false)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", "Solo se permiten letras o numeros", "Ok");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Focuses the next or previous PIN entry relative to the current entry.
        /// </summary>
        /// <param name="entry">The current PIN entry.</param>
        /// <param name="addFocus">True to focus the next entry; false to focus the previous one.</param>
        private void FocusEntry(Entry entry, bool addFocus)
        {
            // Going back from box 1 gives 0 and going forward from the last box gives PinLength +
            // 1. Neither matches a box, so focus stays where it is.
            var numberAutomationId = addFocus ? int.Parse(entry.AutomationId) + 1 : int.Parse(entry.AutomationId) - 1;

            var entryNewFocus = (SfTextInputLayout)this.PanelPin.Children.FirstOrDefault(s => ((SfTextInputLayout)s).InputView.AutomationId == numberAutomationId.ToString());

            if (entryNewFocus != null)
            {
                var entryFocus = (Entry)entryNewFocus.InputView;
                // A two-character text such as "47" keeps "4" here and moves "7" into the
                // neighbouring box. Each assignment raises TextChanged again, so the moved
                // character is recorded and focus advances through the same handlers.
                switch (entry.Text.Length)
                {
                    case var text when text >= 2:
                        var enteredText = entry.Text;
                        entry.Text = enteredText[0].ToString();
                        entryFocus.Text = enteredText[1].ToString();
                        break;
                }

                entryFocus.Focus();
            }
        }

        /// <summary>
        /// Handles the PinLengthProperty changed event.
        /// </summary>
        /// <param name="bindable">The bindable object.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private static void HandlePinLengthChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Bindings and styles set the value through SetValue and skip the PinLength setter, so
            // the rule is checked again here. This runs only when the value changes, and the
            // default is 0, so the first positive value always builds the boxes.
            if ((int)newValue <= 0)
            {
                throw new ArgumentException("El tamaño del pin debe ser positivo");
            }

            ((CustomPin)bindable).EnteredPin = new List<char>();
            ((CustomPin)bindable).BuildPinEntries();
        }
    }
}
