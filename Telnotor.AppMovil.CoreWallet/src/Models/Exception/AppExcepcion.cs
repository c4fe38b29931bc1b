/*
 * Defines an exception that carries an HTTP status code, a description, a severity kind and
 * transaction details alongside the usual message and inner exception.
 */
using System;
using System.Net;
using Newtonsoft.Json;

namespace Telnotor.AppMovil.CoreWallet.Models.Exception
{
    /// <summary>
    /// OptIn makes Json.NET serialize only members marked with JsonProperty.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class AppExcepcion : System.Exception
    {
        public string Description { get; set; }
        public HttpStatusCode StatusCode { get; set; }
        /// <summary>
        /// Type values start at 1, so an unset ExceptionType holds 0, which matches no named
        /// member.
        /// </summary>
        public Type ExceptionType { get; set; }
        public bool TransaccionExitosa { get; set; }
        public string JsonTransaction { get; set; }
        public DateTime DateTimeException { get; set; }

        public AppExcepcion()
        {
        }

        public AppExcepcion(string message)
            : base(message)
        {
        }

        public AppExcepcion(string message, System.Exception inner)
            : base(message, inner)
        {
        }

        public enum Type
        {
            Error = 1,
            Warning = 2,
            SuccessfulConfirmation = 3
        }
    }
}
