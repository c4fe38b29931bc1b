using Xamarin.Forms;

namespace BilleteraMovil.Models.BindingObject
{
    /// <summary>
    /// Configuración de la pantalla de bienvenida; sus valores por defecto sirven mientras la
    /// base de datos no tenga la configuración.
    /// </summary>
    public class ConfigurationOnboarding
    {
        public string BackgroundColor { get; set; } = "FFFFFF";
        public Aspect AspectImage { get; set; } = Aspect.AspectFit;
        public string ColorProgress { get; set; } = "FF6600";
        public string TrackColorProgress { get; set; } = "DADADA";
        public string EnableAutoRotate { get; set; } = "true";
        public string EnableTapRotate { get; set; } = "true";
        public string VisibleProgress { get; set; } = "true";
        public double HeightProgress { get; set; } = 6;
        public int IndicatorRotationDelay { get; set; } = 3000;
        public int DurationTime { get; set; } = 3;
    }
}
