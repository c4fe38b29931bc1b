/*
 * A ticket response made of a plain string header and a nested BodyResponse read from "body".
 */
using Newtonsoft.Json;

namespace Telnotor.Net.Mobile.Wallet.Core.Entities.System
{
    public class TicketResponse
    {
        [JsonProperty("header")]
        public string Header { get; set; }
        [JsonProperty("body")]
        public BodyResponse Body { get; set; }
    }
}
