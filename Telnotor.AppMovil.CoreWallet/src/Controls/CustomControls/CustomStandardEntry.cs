/*
 * Extends Entry with border color, thickness and corner radius as bindable properties, so XAML
 * styles and bindings can set them and a platform renderer can read them; each CLR property only
 * wraps GetValue and SetValue, so both paths share one stored value.
 */
using Xamarin.Forms;

namespace Telnotor.AppMovil.CoreWallet.Controls.CustomControls
{
    /// <summary>
    /// Entry with a border of its own (color, thickness and corner radius), drawn by the platform renderer.
    /// </summary>
    public class CustomStandardEntry : Entry
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CustomStandardEntry), Color.Default);

        /// <summary>
        /// Thickness and radius default to 0 and take whole numbers only, since both are int.
        /// </summary>
        public static readonly BindableProperty BorderThicknessProperty =
            BindableProperty.Create(nameof(BorderThickness), typeof(int), typeof(CustomStandardEntry), 0);

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(CustomStandardEntry), 0);

        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }

        public int BorderThickness { get => (int)GetValue(BorderThicknessProperty); set => SetValue(BorderThicknessProperty, value); }

        public int CornerRadius { get => (int)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    }
}
