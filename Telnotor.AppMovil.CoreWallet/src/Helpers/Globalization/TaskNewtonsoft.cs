/*
 * Wraps Newtonsoft.Json conversions between objects and JSON text, and refuses empty input with an
 * ArgumentNullException named "Json" instead of passing it on.
 */
using Newtonsoft.Json;
using System;
namespace Telnotor.AppMovil.CoreWallet.Helpers.Globalization
{
    public static class TaskNewtonsoft
    {
        public static string SerializarObjetoAJSON<T>(T objeto) where T : class
        {
            if (objeto != null)
            {
                // Indented formatting adds line breaks and spaces, so the text is larger than
                // compact JSON but parses to the same values.
                return JsonConvert.SerializeObject(objeto, Formatting.Indented);
            }
            else
            {
                throw new ArgumentNullException("Json", "No es posible serializar un objeto vacío");
            }
        }

        public static T DeserializarObjeto<T>(string json) where T : class
        {
            // Only null and "" are rejected here; whitespace or invalid text goes on to
            // JsonConvert, which may return null or throw.
            if (!string.IsNullOrEmpty(json))
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            else
            {
                throw new ArgumentNullException("Json", "No es posible deserializar un objeto vacío");
            }
        }
    }
}
