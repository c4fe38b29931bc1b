using Telnotor.AppMovil.CoreWallet.Helpers.Cache;
using Telnotor.AppMovil.CoreWallet.Models.Services.Configuration;
using JWT;
using JWT.Algorithms;
using JWT.Exceptions;
using JWT.Serializers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Telnotor.AppMovil.CoreWallet.Helpers.Globalization
{
    /// <summary>
    /// Clase que expone métodos para operaciones de JWT
    /// </summary>
    public class TasksToken
    {
        /// <summary>
        /// Método para obtener el token con JWT
        /// </summary>
        /// <param name="dataServiceSettings">Configuraciones del servicio para obtener el nonce</param>
        /// <returns>Devuelve el token generado</returns>
        public static string GetJWTToken(DataServiceSettings dataServiceSettings, bool authenticationRequired)
        {
            // With isTypeToken true, the payload holds nonce, epoch and one more claim: "user"
            // with DataServices when authentication is required, otherwise "token" with the stored
            // jti.
            Dictionary<string, object> payload = CreatePayloadForJwt(true, dataServiceSettings, authenticationRequired);

            // Only the "user" payload is encrypted, and only when IntegrateDataEncryption is set;
            // the "token" payload is signed but left readable.
            if (authenticationRequired)// Se encripta en caso de que sea para autenticación
            {
                if (dataServiceSettings.ConfigurationParameters.IntegrateDataEncryption)
                {
                    EncryptPayloadForJwt(dataServiceSettings, ref payload);
                }
            }
            // Encryption runs before encoding, so the HS256 signature covers the encrypted
            // "Message" claim.
            return GetEncoder().Encode(payload, dataServiceSettings.ConfigurationParameters.AppSecretKey);
        }

        /// <summary>
        /// Builds claims from the DataServices properties and encrypts whenever
        /// IntegrateDataEncryption is set, with no authentication flag involved.
        /// </summary>
        public static string GetJWTToken(DataServiceSettings dataServiceSettings)
        {
            Dictionary<string, object> payload = CreatePayloadForJwt(false, dataServiceSettings);

            if (dataServiceSettings.ConfigurationParameters.IntegrateDataEncryption)
            {
                EncryptPayloadForJwt(dataServiceSettings, ref payload);
            }
            return GetEncoder().Encode(payload, dataServiceSettings.ConfigurationParameters.AppSecretKey);
        }

        /// <summary>
        /// Crea el payload para el JWT
        /// </summary>
        /// <param name="isTypeToken">de que tipo seria el payload token/user</param> 
        /// <param name="dataServiceSettings">Propiedades extras de las credenciales del usuario</param>
        /// <returns>Diccionario con los datos del payload para el JWT</returns>
        private static Dictionary<string, object> CreatePayloadForJwt(bool isTypeToken, DataServiceSettings dataServiceSettings, bool authenticationRequired = false)
        {
            // Claim name used for the third entry of the token-type payload.
            string methodTokenUser = authenticationRequired ? "user" : "token";
            // A new nonce and epoch on every call make each payload differ even for identical
            // data.
            string nonce = Guid.NewGuid().ToString();
            DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Full whole-second epoch, unlike the six-digit tail from GetUnixEpoch.
            double epochTime = Math.Round((DateTime.UtcNow - dtDateTime).TotalSeconds);

            Dictionary<string, object> payload = null;

            if (isTypeToken)
            {
                payload = new Dictionary<string, object>
                {
                    { "nonce", nonce },
                    { "epoch", epochTime },
                    { methodTokenUser, authenticationRequired == false ? (object)GetCurrentTokenAuthentication() : dataServiceSettings.DataServices}
                };
            }
            else
            {
                payload = new Dictionary<string, object>
                {
                    { "nonce", nonce },
                    { "epoch", epochTime }
                };

                // Property claims are added after nonce and epoch. A property whose JSON name is
                // "nonce" or "epoch" makes Dictionary.Add throw ArgumentException.
                AddPropertiesObjectToPayload(dataServiceSettings, ref payload);
            }

            return payload;
        }

        /// <summary>
        /// Método para recorrer todas las propiedades del objeto para agregarlas al payload
        /// </summary>
        /// <param name="dataServiceSettings">Objeto que contiene los datos para el JWT y el cifrado de datos </param> 
        /// <param name="payLoad">Diccionario payload del JWT</param> 
        private static void AddPropertiesObjectToPayload(DataServiceSettings dataServiceSettings, ref Dictionary<string, object> payLoad)
        {
            // Reads the public properties of the runtime type; null values are skipped, so their
            // claims are absent rather than null.
            foreach (var item in dataServiceSettings.DataServices.GetType().GetProperties())
            {
                var propertyValue = item.GetValue(dataServiceSettings.DataServices);

                if (propertyValue != null)
                {
                    // The JsonProperty name is preferred so claim names match how the same object
                    // serializes to JSON.
                    JsonPropertyAttribute attribute = item.GetCustomAttributes(typeof(JsonPropertyAttribute), true).Cast<JsonPropertyAttribute>().FirstOrDefault();

                    string propertyName = attribute != null && !string.IsNullOrEmpty(attribute.PropertyName) ? attribute.PropertyName : item.Name;

                    payLoad.Add(propertyName, propertyValue);
                }
            }
        }

        /// <summary>
        /// Método para encriptar los datos del JWT
        /// </summary>
        /// <param name="dataServiceSettings">Objeto que contiene los datos para el JWT y el cifrado de datos </param>
        /// <param name="payLoad">Diccionario payload del JWT</param>
        private static void EncryptPayloadForJwt(DataServiceSettings dataServiceSettings, ref Dictionary<string, object> payLoad)
        {
            // Se encriptan los valores del payload cuando IntegrateDataEncryption sea TRUE
            string messageEncrypt = TasksDynamicKeys.EncryptDataToMemory(TaskNewtonsoft.SerializarObjetoAJSON(payLoad), dataServiceSettings.ConfigurationParameters.AppKey.Replace("-", string.Empty), dataServiceSettings.ConfigurationParameters.InitializationVector);

            // The whole payload is replaced by one "Message" claim; nonce and epoch travel only
            // inside the encrypted text. The ref parameter lets the caller see the new dictionary.
            payLoad = new Dictionary<string, object>
            {
                { "Message", messageEncrypt }
            };
        }

        /// <summary>
        /// Método que retorna el el encoder de JWT
        /// </summary>
        /// <returns>Encoder JWT asignado</returns>
        private static IJwtEncoder GetEncoder()
        {
            // A new HS256 encoder is built on every call.
            IJwtAlgorithm algorithm = new HMACSHA256Algorithm();
            IJsonSerializer serializer = new JsonNetSerializer();
            IBase64UrlEncoder base64Url = new JwtBase64UrlEncoder();
            return new JwtEncoder(algorithm, serializer, base64Url);
        }

        /// <summary>
        /// Método para decodificar el token JWT
        /// </summary>
        /// <param name="JWT">Token del JWT</param>
        /// <returns>decodificación del JWT</returns>
        public static string DecodeJWTToken(string JWT)
        {
            try
            {
                IJsonSerializer serializer = new JsonNetSerializer();
                IDateTimeProvider provider = new UtcDateTimeProvider();
                // The validator checks time claims against the current UTC time.
                IJwtValidator validator = new JwtValidator(serializer, provider);
                IBase64UrlEncoder urlEncoder = new JwtBase64UrlEncoder();

                IJwtDecoder decoder = new JwtDecoder(serializer, validator, urlEncoder, new HMACSHA256Algorithm());

                var json = decoder.Decode(JWT);

                return json;
            }
            catch (TokenExpiredException expiredException)
            {
                throw expiredException;
            }
            catch (SignatureVerificationException verificationException)
            {
                throw verificationException;
            }
        }

        /// <summary>
        /// Método para obtener el claim del JTI para saber la autenticación del usuario
        /// </summary>
        /// <returns>Token del JWT</returns>
        public static string GetCurrentTokenAuthentication()
        {
            // Expects TokenUserAccountData to hold JSON with a jti member.
            dynamic dataUserServiceSettings = TaskNewtonsoft.DeserializarObjeto<dynamic>(Settings.TokenUserAccountData);

            return dataUserServiceSettings.jti;
        }
    }
}
