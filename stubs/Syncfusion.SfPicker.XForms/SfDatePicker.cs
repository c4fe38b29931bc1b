// Stand-in for Syncfusion's picker controls (assembly Syncfusion.SfPicker.XForms): a date
// picker that opens and closes, keeps its date within its bounds and raises OkButtonClicked,
// CancelButtonClicked and Closed as its OK and Cancel buttons are tapped.
using System;
using Xamarin.Forms;

namespace Syncfusion.XForms.Pickers
{
    /// <summary>
    /// Shows, while open, a date field with OK and Cancel buttons.
    /// </summary>
    public class SfDatePicker : ContentView
    {
        public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfDatePicker), false,
            propertyChanged: (bindable, oldValue, newValue) => ((SfDatePicker)bindable).Content.IsVisible = (bool)newValue);

        readonly DatePicker dateField = new DatePicker();

        public SfDatePicker()
        {
            var ok = new Button { Text = "OK" };
            var cancel = new Button { Text = "Cancel" };
            ok.Clicked += (sender, e) => Close(OkButtonClicked);
            cancel.Clicked += (sender, e) => Close(CancelButtonClicked);
            Content = new StackLayout { IsVisible = false, Children = { dateField, ok, cancel } };
        }

        public DateTime Date { get => dateField.Date; set => dateField.Date = value; }
        public DateTime MinimumDate { get => dateField.MinimumDate; set => dateField.MinimumDate = value; }
        public DateTime MaximumDate { get => dateField.MaximumDate; set => dateField.MaximumDate = value; }
        public bool IsOpen { get => (bool)GetValue(IsOpenProperty); set => SetValue(IsOpenProperty, value); }

        public event EventHandler<DateChangedEventArgs> OkButtonClicked;
        public event EventHandler<DateChangedEventArgs> CancelButtonClicked;
        public event EventHandler Closed;

        void Close(EventHandler<DateChangedEventArgs> button)
        {
            IsOpen = false;
            button?.Invoke(this, new DateChangedEventArgs(Date, Date));
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Syncfusion.SfPicker.XForms
{
    public class SelectionChangedEventArgs : EventArgs
    {
        public object OldValue { get; set; }
        public object NewValue { get; set; }
    }
}
