// Stands in for the wallet server: serves, from data held in memory and loaded from data/,
// app/version/{appKey} (is the app's version still allowed in its store) and
// tables/owner/{appKey} (the owner dataset in the sync reply format), and its root (a reachable
// server, for the device's network check). Any other path gets a 404.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace LocalServers
{
    public sealed class WalletServer
    {
        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private readonly HttpListener listener = new HttpListener();
        private readonly JsonObject tablesOwner;

        /// <summary>The application keys the server serves (data/applications.json).</summary>
        public HashSet<string> ApplicationKeys { get; }

        /// <summary>The lowest app version each store accepts, by store number (from the OwnersStores rows).</summary>
        public Dictionary<int, Version> MinimumVersions { get; }

        public WalletServer(string dataFolder = null)
        {
            dataFolder ??= Path.Combine(AppContext.BaseDirectory, "data");
            tablesOwner = JsonNode.Parse(File.ReadAllText(Path.Combine(dataFolder, "owner.json")))["tablesOwner"].AsObject();
            ApplicationKeys = JsonSerializer.Deserialize<HashSet<string>>(File.ReadAllText(Path.Combine(dataFolder, "applications.json")));
            MinimumVersions = tablesOwner["OwnersStores"].AsArray().ToDictionary(
                row => (int)row["Store"], row => new Version((int)row["MajorVersion"], (int)row["MinorVersion"], (int)row["Release"]));
        }

        /// <summary>Starts serving on the prefix (e.g. http://localhost:5080/) and returns.</summary>
        public void Start(string prefix = "http://localhost:5080/")
        {
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); }
                    catch (Exception) when (!listener.IsListening) { return; }
                    try { Serve(context); }
                    catch (Exception ex) { Console.WriteLine($"{context.Request.RawUrl} failed: {ex.Message}"); }
                }
            });
        }

        public void Stop() => listener.Close();

        private void Serve(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string[] path = request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            (int status, JsonObject body) = path switch
            {
                [""] => (200, Succeeded("En línea", true)),
                ["app", "version", var appKey] => (200, AppVersion(appKey, request.QueryString)),
                ["tables", "owner", var appKey] => (200, TablesOwner(appKey, request.QueryString)),
                _ => (404, Failed($"No existe el recurso {request.Url.AbsolutePath}"))
            };
            Console.WriteLine($"{request.HttpMethod} {request.RawUrl} -> {status}");

            byte[] bytes = Encoding.UTF8.GetBytes(body.ToJsonString(JsonOptions));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes);
            context.Response.Close();
        }

        private JsonObject AppVersion(string appKey, NameValueCollection query)
        {
            if (!ApplicationKeys.Contains(appKey))
                return Failed($"La aplicación {appKey} no está registrada");
            if (!int.TryParse(query["Store"], out int store) || !MinimumVersions.TryGetValue(store, out Version minimum))
                return Failed($"La tienda {query["Store"]} no está registrada");
            if (!Version.TryParse($"{query["MajorVersion"]}.{query["MinorVersion"]}.{query["Release"]}", out Version asked))
                return Failed("La versión consultada no es válida");

            bool allowed = asked >= minimum;
            return Succeeded(allowed ? "La versión está vigente" : $"Se requiere la versión {minimum} o posterior", allowed);
        }

        private JsonObject TablesOwner(string appKey, NameValueCollection query)
        {
            if (!ApplicationKeys.Contains(appKey))
                return Failed($"La aplicación {appKey} no está registrada");

            // A partial sync gets every table too: the app's merge keeps, updates and deletes rows by Id.
            string since = query["LastUpdateDate"];
            return Succeeded(since == null ? "Sincronización completa" : $"Sincronización desde {since}",
                new JsonObject { ["tablesOwner"] = tablesOwner.DeepClone() });
        }

        private static JsonObject Succeeded(string message, JsonNode data) =>
            new JsonObject { ["succeeded"] = true, ["message"] = message, ["data"] = data };

        private static JsonObject Failed(string message) =>
            new JsonObject { ["succeeded"] = false, ["message"] = message };
    }
}
