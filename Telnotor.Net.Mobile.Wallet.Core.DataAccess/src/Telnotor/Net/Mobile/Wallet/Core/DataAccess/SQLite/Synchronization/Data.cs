using Newtonsoft.Json;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Synchronization
{
    /// <summary>
    /// Clase para manipular los datos que se reciben del web service, y que serán almacenados en la base de datos interna del teléfono.
    /// Nos permite convertir el json que se soporta a un modelo representativo del tipo de clase <see cref="Data"/>.
    /// </summary>
    internal class Data
    {
        /// <summary>
        /// Datos de las tablas correspondientes al módulo Owner. Las Tablas se crean en la base de datos interna del teléfono y almacenan todos los datos necesarios para que los módulos OWNER puedan funcionar en el aplicativo de teléfono. 
        /// </summary>
        [JsonProperty("tablesOwner", NullValueHandling = NullValueHandling.Ignore)]
        public TablesToSynchronize TablesOwner { get; set; }

        /// <summary>
        /// Datos de las tablas correspondientes al módulo User. Las Tablas se crean en la base de datos interna del teléfono y almacenan todos los datos necesarios para que el módulo USER pueda funcionar en el aplicativo de teléfono.
        /// </summary>
        [JsonProperty("tablesUser", NullValueHandling = NullValueHandling.Ignore)]
        public TablesToSynchronize TablesUser { get; set; }
    }
}
