/*
 * Holds a service reply read from JSON: a success flag, a message under the lowercase key message,
 * and a list of errors. The untyped Data payload is left by Json.NET as JSON tokens for objects
 * and arrays.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Telnotor.AppMovil.CoreWallet.Models.Services.Response
{
    public class ServiceResponse
    {
        [JsonProperty("Succeeded")]
        public bool Succeeded { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("Data")]
        public object Data { get; set; }

        [JsonProperty("Errors")]
        public List<string> Errors { get; set; }
    }
}
