using Xamarin.Forms;

namespace BilleteraMovil.Models.BindingObject
{
    /// <summary>
    /// Configuración de la pantalla de bienvenida.
    /// </summary>
    public class ConfigurationOnboarding
    {
        public string BackgroundColor { get; set; }
        public Aspect AspectImage { get; set; }
        public string ColorProgress { get; set; }
        public string TrackColorProgress { get; set; }
        public string EnableAutoRotate { get; set; }
        public string EnableTapRotate { get; set; }
        public string VisibleProgress { get; set; }
        public double HeightProgress { get; set; }
        public int IndicatorRotationDelay { get; set; }
        public int DurationTime { get; set; }
    }
}
