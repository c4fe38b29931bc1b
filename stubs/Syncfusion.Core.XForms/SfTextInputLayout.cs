// Stand-in for Syncfusion.XForms.TextInputLayout.SfTextInputLayout: a field frame that shows a
// hint above its input view and, while HasError is set, the error text below it. The input view
// sits two layouts below the frame (input -> holder -> column -> frame), as the code's
// validation behaviour expects when it looks up Entry.Parent.Parent.Parent.
using Xamarin.Forms;

namespace Syncfusion.XForms.TextInputLayout
{
    public enum ContainerType
    {
        Filled,
        Outlined,
        None
    }

    [ContentProperty(nameof(InputView))]
    public class SfTextInputLayout : ContentView
    {
        public static readonly BindableProperty InputViewProperty =
            BindableProperty.Create(nameof(InputView), typeof(View), typeof(SfTextInputLayout), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfTextInputLayout)bindable).inputHolder.Content = (View)newValue);

        /// <summary>
        /// In this stub ContainerType is only stored and changes nothing that is drawn, unlike
        /// Syncfusion, where Filled, Outlined and None set the container's background and border.
        /// </summary>
        public static readonly BindableProperty ContainerTypeProperty =
            BindableProperty.Create(nameof(ContainerType), typeof(ContainerType), typeof(SfTextInputLayout), ContainerType.Filled);

        public static readonly BindableProperty HintProperty =
            BindableProperty.Create(nameof(Hint), typeof(string), typeof(SfTextInputLayout), null);

        public static readonly BindableProperty HasErrorProperty =
            BindableProperty.Create(nameof(HasError), typeof(bool), typeof(SfTextInputLayout), false);

        public static readonly BindableProperty ErrorTextProperty =
            BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(SfTextInputLayout), null);

        readonly ContentView inputHolder = new ContentView();

        public SfTextInputLayout()
        {
            // The hint stays a plain label above the input here, while Syncfusion floats the hint
            // inside the field and lifts it above the text when the input is focused or filled.
            var hint = new Label();
            hint.SetBinding(Label.TextProperty, new Binding(nameof(Hint), source: this));
            var error = new Label { TextColor = Color.Red };
            error.SetBinding(Label.TextProperty, new Binding(nameof(ErrorText), source: this));
            error.SetBinding(IsVisibleProperty, new Binding(nameof(HasError), source: this));
            Content = new StackLayout { Spacing = 0, Children = { hint, inputHolder, error } };
        }

        public View InputView
        {
            get => (View)GetValue(InputViewProperty);
            set => SetValue(InputViewProperty, value);
        }

        public ContainerType ContainerType
        {
            get => (ContainerType)GetValue(ContainerTypeProperty);
            set => SetValue(ContainerTypeProperty, value);
        }

        public string Hint
        {
            get => (string)GetValue(HintProperty);
            set => SetValue(HintProperty, value);
        }

        public bool HasError
        {
            get => (bool)GetValue(HasErrorProperty);
            set => SetValue(HasErrorProperty, value);
        }

        public string ErrorText
        {
            get => (string)GetValue(ErrorTextProperty);
            set => SetValue(ErrorTextProperty, value);
        }
    }
}
