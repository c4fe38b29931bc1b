namespace Telnotor.AppMovil.CoreWallet.Controls.CustomControls.CustomViewCell
{
    /// <summary>
    /// Celda personalizada que permite definir el color de fondo del elemento seleccionado
    /// </summary>
    public class CustomViewCell : Xamarin.Forms.ViewCell
    {
        /// <summary>
        /// Propiedad enlazable del color de fondo del elemento seleccionado
        /// </summary>
        public static readonly Xamarin.Forms.BindableProperty SelectedItemBackgroundColorProperty =
            Xamarin.Forms.BindableProperty.Create(
                nameof(SelectedItemBackgroundColor),
                typeof(Xamarin.Forms.Color),
                typeof(CustomViewCell),
                Xamarin.Forms.Color.Default);

        /// <summary>
        /// Color de fondo del elemento seleccionado
        /// </summary>
        public Xamarin.Forms.Color SelectedItemBackgroundColor
        {
            // The cast cannot fail because the property is registered with type Color. When
            // nothing has been set, this returns Color.Default.
            get => (Xamarin.Forms.Color)this.GetValue(SelectedItemBackgroundColorProperty);
            // Writing through SetValue rather than a field lets bindings, styles and
            // property-changed notifications see the new colour.
            set => this.SetValue(SelectedItemBackgroundColorProperty, value);
        }
    }
}
