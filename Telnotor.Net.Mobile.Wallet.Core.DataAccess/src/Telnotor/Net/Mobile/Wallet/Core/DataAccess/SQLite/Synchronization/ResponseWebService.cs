using Newtonsoft.Json;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Synchronization
{
    /// <summary>
    /// Clase para manipular la respuesta del web service, cuando consultamos el estado de la sincronización.
    /// Nos permite convertir el json que se soporta a un modelo representativo del tipo de clase <see cref="ResponseWebService"/>.
    /// </summary>
    internal class ResponseWebService
    {
        /// <summary>
        /// Estado de la sincronización.
        /// </summary>
        [JsonProperty("succeeded", NullValueHandling = NullValueHandling.Ignore)]
        public bool Succeeded { get; set; }

        /// <summary>
        /// Mensaje que retorna el web service de acuerdo al estado de la sincronización.
        /// </summary>
        [JsonProperty("message", NullValueHandling = NullValueHandling.Ignore)]
        public string Message { get; set; }

        /// <summary>
        /// Datos de las tablas a sincronizar.
        /// </summary>
        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public Synchronization.Data Data { get; set; }
    }
}
