// Stand-in for Syncfusion.XForms.Buttons.SfSwitch: an on/off switch whose state is IsOn (a
// nullable bool, as the code reads it); a tap turns it over.
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfSwitch : ContentView
    {
        public static readonly BindableProperty IsOnProperty =
            BindableProperty.Create(nameof(IsOn), typeof(bool?), typeof(SfSwitch), false, BindingMode.TwoWay);

        public SfSwitch()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                if (IsEnabled)
                    IsOn = !(IsOn ?? false);
            };
            GestureRecognizers.Add(tap);
        }

        public bool? IsOn
        {
            get => (bool?)GetValue(IsOnProperty);
            set => SetValue(IsOnProperty, value);
        }
    }
}
