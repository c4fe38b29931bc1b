using Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators;

namespace BilleteraMovil.Resources
{
    /// <summary>
    /// Constantes globales: direcciones de los servicios web y el idioma de los mensajes.
    /// </summary>
    public static class AppGlobalConst
    {
        public const string UrlWebServicesDev = "http://localhost:5080/";
        public const string UrlWebServicesQa = "http://localhost:5080/";
        public const string UrlWebServicesQaExclusive = "http://localhost:5080/";
        public const string UrlWebServicesProduction = "http://localhost:5080/";
        public const string url_Error_404_paginaNonoDisponible = "http://localhost:5080/pagina-no-disponible";
        public const TypeLanguage SolvitorLanguage = TypeLanguage.Spanish;
    }
}
