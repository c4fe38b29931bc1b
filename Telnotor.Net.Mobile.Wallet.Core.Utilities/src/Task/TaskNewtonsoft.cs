/*
 * JSON extensions over Newtonsoft.Json: serialization writes indented JSON, and both directions
 * throw ArgumentNullException for null or empty input.
 */
using Newtonsoft.Json;
using System;

namespace Telnotor.Net.Mobile.Wallet.Core.Utilities.Task
{
    public static class TaskNewtonsoft
    {
        public static string SerializarObjetoAJSON<T>(this T objeto) where T : class
        {
            if (objeto != null)
                return JsonConvert.SerializeObject(objeto, Formatting.Indented);
            else
                throw new ArgumentNullException("Json", "No es posible serializar un objeto vacío");
        }
        public static T DeserializarObjeto<T>(this string json) where T : class
        {
            try
            {
                // The JSON text null deserializes to null rather than throwing.
                if (!string.IsNullOrEmpty(json))
                    return JsonConvert.DeserializeObject<T>(json);
                else
                    throw new ArgumentNullException("Json", "No es posible deserializar un objeto vacío");
            }
            catch (Exception ex) { throw ex; }
        }
    }
}
