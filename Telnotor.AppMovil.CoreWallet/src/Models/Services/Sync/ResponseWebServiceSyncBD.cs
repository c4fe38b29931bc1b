using Newtonsoft.Json;

namespace BilleteraMovil.Models.Services.Sync
{
    /// <summary>
    /// Reply of the synchronization service; only its "data": {"tablesOwner", "tablesUser"} is read.
    /// </summary>
    public class ResponseWebServiceSyncBD
    {
        [JsonProperty("data")]
        public ResponseWebServiceSyncBDData Data { get; set; }
    }

    public class ResponseWebServiceSyncBDData
    {
        [JsonProperty("tablesOwner")]
        public OwnerTables OwnerTables { get; set; }

        [JsonProperty("tablesUser")]
        public OwnerTables UserTables { get; set; }
    }
}
