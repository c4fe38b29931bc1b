namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.LocalResources
{
    /// <summary>
    /// Mensajes de la capa de acceso a datos.
    /// </summary>
    internal static class Messages
    {
        /// <summary>{0}: nombre del query.</summary>
        internal static string NoRowsReturned => "El query {0} no devolvió registros";

        /// <summary>{0}: nombre del parámetro.</summary>
        internal static string StringEmpty => "El parámetro {0} es nulo o vacío";

        /// <summary>{0}: resultado del servicio; {1}: mensaje del servidor.</summary>
        internal static string ResponseWebServices => "Respuesta del servicio web: Succeeded={0}, Message={1}";

        /// <summary>{0}: nombre del objeto.</summary>
        internal static string NullObject => "El objeto {0} es nulo";

        /// <summary>{0}: nombre de la tabla.</summary>
        internal static string ThereIsNotTableSynchronize => "No existe la tabla {0} para sincronizar";

        internal static string DataSynchronizationError => "Error al sincronizar los datos ";
    }
}
