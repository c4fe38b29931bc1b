// Stands in for the wallet server: serves, from data held in memory and loaded from data/,
// app/version/{appKey} (is the app's version still allowed in its store),
// tables/owner/{appKey} (the owner dataset in the sync reply format), its root (a reachable
// server, for the device's network check), the sign-in pages (WalletServer.SignIn.cs), the
// user's resources (WalletServer.Users.cs), the bank's pages and banner traces
// (WalletServer.Home.cs), the registrations of the screens only the app's navigation helpers
// open (WalletServer.Screens.cs), the deletion of a registered account (WalletServer.Transfers.cs)
// and the v2/financial transactions, dispatched on
// their message type, transaction type and extended type. Any other path gets a 404.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace LocalServers
{
    public sealed partial class WalletServer
    {
        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, PropertyNameCaseInsensitive = true };

        private readonly HttpListener listener = new HttpListener();
        private readonly JsonObject tablesOwner;
        private readonly object gate = new object();

        /// <summary>The application keys the server serves and the secret each signs its requests with (data/applications.json).</summary>
        public Dictionary<string, string> Applications { get; }

        /// <summary>The application keys the server serves.</summary>
        public ICollection<string> ApplicationKeys => Applications.Keys;

        /// <summary>The lowest app version each store accepts, by store number (from the OwnersStores rows).</summary>
        public Dictionary<int, Version> MinimumVersions { get; }

        /// <summary>The owner dataset (the tables of data/owner*.json): a change shows in the next sync.</summary>
        public JsonObject TablesOwner => tablesOwner;

        /// <summary>Text messages and e-mails the bank sent, oldest first: "destination: text".</summary>
        public List<string> Outbox { get; } = new List<string>();

        public WalletServer(string dataFolder = null)
        {
            dataFolder ??= Path.Combine(AppContext.BaseDirectory, "data");
            tablesOwner = new JsonObject();
            // owner.json holds the start-up tables; each owner.<part>.json adds the rows of one part of the app.
            foreach (string file in Directory.GetFiles(dataFolder, "owner*.json").OrderBy(f => Path.GetFileName(f) != "owner.json").ThenBy(f => f, StringComparer.Ordinal))
                foreach (var (table, rows) in JsonNode.Parse(File.ReadAllText(file))["tablesOwner"].AsObject().ToList())
                {
                    if (tablesOwner[table] is not JsonArray all)
                        tablesOwner[table] = all = new JsonArray();
                    foreach (JsonNode row in rows.AsArray().ToList())
                        all.Add(row.DeepClone());
                }
            Applications = Read<Dictionary<string, string>>(dataFolder, "applications.json");
            MinimumVersions = tablesOwner["OwnersStores"].AsArray().ToDictionary(
                row => (int)row["Store"], row => new Version((int)row["MajorVersion"], (int)row["MinorVersion"], (int)row["Release"]));
            Users = Read<List<BankUser>>(dataFolder, "users.json");
            Products = Read<List<BankProduct>>(dataFolder, "bank.json");
            Pages = Read<Dictionary<string, WebPage>>(dataFolder, "pages.json");
            Payments = Read<BankPayments>(dataFolder, "payments.json");
        }

        private static T Read<T>(string dataFolder, string file) =>
            JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(dataFolder, file)), JsonOptions);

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
                    _ = Task.Run(() =>
                    {
                        try { Serve(context); }
                        catch (Exception ex) { Console.WriteLine($"{context.Request.RawUrl} failed: {ex.Message}"); context.Response.Abort(); }
                    });
                }
            });
        }

        public void Stop() => listener.Close();

        /// <summary>A reply: its status, body and content type, and where a redirect goes.</summary>
        private sealed record Reply(int Status, string Body, string ContentType = "application/json; charset=utf-8", string Location = null);

        private void Serve(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string[] path = request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            Reply reply;
            lock (gate)
                reply = (request.HttpMethod, path) switch
                {
                    (_, [""]) => Json(Succeeded("En línea", true)),
                    ("GET", ["app", "version", var appKey]) => Json(AppVersion(appKey, request.QueryString)),
                    ("GET", ["tables", "owner", var appKey]) => Json(TablesOwnerReply(appKey, request.QueryString)),
                    ("GET", ["connect", "authorize"]) => Redirect("/connect/index.html?serviceProviderName=Billetera&" + request.Url.Query.TrimStart('?')),
                    ("GET", ["connect", "index.html"]) => SignInPage(request.Url.Query, null),
                    ("POST", ["connect", "authorize"]) => SignIn(request.Url.Query, Form(body)),
                    ("GET", ["connect", "endsession"]) => SignOut(request.QueryString),
                    ("GET", ["signin", "callback"]) => Html("Sesión", "<p>Volviendo a la billetera...</p>"),
                    ("POST", ["v2", "authv2", "users"]) => AuthenticateUser(Parse(body)),
                    ("POST", ["user", "Login"]) => RegisterDevice(Parse(body)),
                    ("POST", ["user", "Terms"]) => AcceptTerms(Parse(body)),
                    ("POST", ["synchronizer", "tables", "user"]) => UserTables(Parse(body)),
                    ("GET", ["EnrolledUsers", "typeenrolledusers", var ouod]) => EnrolmentType(ouod),
                    ("GET", ["EnrolledUsers", var ouod]) => IsEnrolled(ouod),
                    ("POST", ["EnrolledUsers"]) => Enrol(Parse(body)),
                    ("POST", ["enrolledusers", "attempts"]) => AttemptsLeft(Parse(body)),
                    ("POST", ["v2", "financial"]) => Financial(request, Parse(body)),
                    ("POST", ["TraceabilityBanners"]) => TraceBanner(Parse(body)),
                    ("POST", ["pages", "encuesta"]) => AnswerSurvey(Form(body)),
                    ("GET", _) when Pages.ContainsKey(string.Join("/", path)) => ShowPage(string.Join("/", path)),
                    ("POST", ["getaccounts"]) => GetAccounts(Parse(body)),
                    ("DELETE", ["registeredaccount", var id]) => DeleteRegisteredAccount(request, id),
                    _ => Json(Failed($"No existe el recurso {request.Url.AbsolutePath}"), 404)
                };
            Console.WriteLine($"{request.HttpMethod} {request.RawUrl} -> {reply.Status}");

            byte[] bytes = Encoding.UTF8.GetBytes(reply.Body);
            context.Response.StatusCode = reply.Status;
            context.Response.ContentType = reply.ContentType;
            if (reply.Location != null)
                context.Response.RedirectLocation = reply.Location;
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

        private JsonObject TablesOwnerReply(string appKey, NameValueCollection query)
        {
            if (!ApplicationKeys.Contains(appKey))
                return Failed($"La aplicación {appKey} no está registrada");

            // A partial sync gets every table too: the app's merge keeps, updates and deletes rows by Id.
            string since = query["LastUpdateDate"];
            return Succeeded(since == null ? "Sincronización completa" : $"Sincronización desde {since}",
                new JsonObject { ["tablesOwner"] = tablesOwner.DeepClone() });
        }

        /// <summary>
        /// A v2/financial message from a signed-in user: the Bearer JWT must be signed with the
        /// app's secret and name, in its "token" claim, a session the server opened.
        /// </summary>
        private Reply Financial(HttpListenerRequest request, JsonObject message)
        {
            BankUser user = SessionUser(request.Headers["Authorization"]);
            if (user == null)
                return Json(Failed("401"), 401);
            string key = string.Join("/", new[] { "MessageType", "TransactionType", "ExtendedTranType" }.Select(name => (string)message[name]).Where(v => v != null));
            Func<BankUser, JsonObject, JsonNode> transaction = key switch
            {
                "0600/91/5022" => IdentityValidation,
                "0600/91/5023" => VerificationRoute,
                "0600/91/5018" => SendOtp,
                "0600/91/5019" => ValidateOtp,
                "0600/91/5024" => Questionnaire,
                "0600/91/5025" => ValidateAnswers,
                "0600/91/5021" => ProductInfo,
                "0200/39" => ProductAccounts,
                "200/38" => AccountMovements,
                "0600/90" => BlockCard,
                "0600/91/5016" => UnblockCard,
                "0600/91/2250" => GenerateToken,
                "0600/91/5012" => RegisterAccount,
                "0800" => IssueKey,
                "0810" => ConfirmKey,
                "0600/91/5011" => ActivateCard,
                "0600/92" => ChangePin,
                "0600/91/5020" => ReassignPin,
                "0200/40/9568" => Transfer,
                "0200/00/9570" => PhoneRecharge,
                "0200/32/9002" => ConsultInvoice,
                "0200/50/9569" => PayInvoice,
                "0200/32/9003" => InvoiceTicket,
                _ => null
            };
            if (transaction == null)
                return Json(Answer(message, "12", $"Transacción {key} no soportada"));
            return Json(transaction(user, message));
        }

        /// <summary>The reply to a financial message: the message itself with its response code (and the reason of a decline).</summary>
        private static JsonObject Answer(JsonObject message, string responseCode, string reason = null)
        {
            var reply = message.DeepClone().AsObject();
            reply["ResponseCode"] = responseCode;
            if (reason != null)
                reply["AdditionalRspData"] = reason;
            return reply;
        }

        /// <summary>A number of the given digits, from the system's random generator.</summary>
        private static string Digits(int count) => string.Concat(Enumerable.Range(0, count).Select(_ => RandomNumberGenerator.GetInt32(10)));

        private static JsonObject Parse(string body) => string.IsNullOrWhiteSpace(body) ? new JsonObject() : JsonNode.Parse(body).AsObject();

        private static NameValueCollection Form(string body) => System.Web.HttpUtility.ParseQueryString(body);

        private static Reply Json(JsonNode body, int status = 200) => new Reply(status, body.ToJsonString(JsonOptions));

        private static Reply Html(string title, string content) => new Reply(200,
            $"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{title}</title></head><body><h1>{title}</h1>{content}</body></html>",
            "text/html; charset=utf-8");

        private static Reply Redirect(string location) => new Reply(302, "", "text/html; charset=utf-8", location);

        private static JsonObject Succeeded(string message, JsonNode data) =>
            new JsonObject { ["succeeded"] = true, ["message"] = message, ["data"] = data };

        private static JsonObject Failed(string message) =>
            new JsonObject { ["succeeded"] = false, ["message"] = message };
    }
}
