/*
 * Runs TelnotorHttpClient against a local HttpListener that records every request and answers with
 * a fixed status and body. Each test starts Reply before the client call and awaits it afterwards,
 * so that the request is recorded before the checks run. Call builds the settings: the tests show
 * how Resource and RequestURL choose the verb and the path. The static StatusCode and IsSuccess
 * hold the last call's outcome. The constructor also sets a device folder and a session token for
 * the client to use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Telnotor.AppMovil.CoreWallet.Helpers.Cache;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Models.DataServices;
using Telnotor.AppMovil.CoreWallet.Models.Exception;
using Telnotor.AppMovil.CoreWallet.Models.Services.Configuration;
using Telnotor.AppMovil.CoreWallet.Services.WebServices;
using Xunit;

namespace BilleteraMovil.Tests.CoreWallet
{
    public sealed class TelnotorHttpClientTests : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string baseUrl;
        readonly List<(string Method, string Path, string Authorization, string Body)> requests = new();

        public TelnotorHttpClientTests()
        {
            // Port 0 lets the system choose a free port, which the probe releases for HttpListener
            // to take. Each test instance gets its own port and folder.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            baseUrl = $"http://127.0.0.1:{port}/";
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            Xamarin.Essentials.FileSystem.DeviceFolder = Path.Combine(Path.GetTempPath(), "corewallet-http-" + port);
            // The session id the bearer token must carry.
            Settings.TokenUserAccountData = "{\"jti\":\"session-1\"}";
        }

        public void Dispose()
        {
            listener.Close();
            // Removes the per-port folder and all its contents.
            Directory.Delete(Xamarin.Essentials.FileSystem.DeviceFolder, true);
        }

        // Answers the next request with the given status and body, and records it.
        async Task Reply(int status, string body)
        {
            // Waits for the next incoming request, so Reply has to be started before the client
            // sends it.
            var context = await listener.GetContextAsync();
            using (var reader = new StreamReader(context.Request.InputStream))
                requests.Add((context.Request.HttpMethod, context.Request.Url.PathAndQuery, context.Request.Headers["Authorization"], await reader.ReadToEndAsync()));
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            await context.Response.OutputStream.WriteAsync(bytes);
            context.Response.Close();
        }

        DataServiceSettings Call(string resource, string requestUrl = null) => new DataServiceSettings
        {
            ConfigurationParameters = new ConfigurationParameters
            {
                UrlWebServices = baseUrl, Resource = resource, RequestURL = requestUrl, TimeoutSeconds = 10, AppSecretKey = "secret"
            },
            DataServices = new Transaction { MessageType = "0200" }
        };

        [Fact]
        public async Task FinancialCallPostsTheBodyWithABearerTokenAndReadsATransaction()
        {
            var server = Reply(200, "{\"ResponseCode\":\"00\",\"AdditionalData\":\"D123\"}");

            // Here RequestURL is ignored: the POST goes to the resource path.
            var reply = await TelnotorHttpClient.HttpResponse(ServiceType.GenerarToken, Call("v2/financial", "tables/owner/x"), "{\"MessageType\":\"0200\"}", 2);
            await server;

            var transaction = Assert.IsType<Transaction>(reply);
            Assert.Equal(("00", "D123"), (transaction.ResponseCode, transaction.AdditionalData));
            var request = requests[0];
            Assert.Equal(("POST", "/v2/financial", "{\"MessageType\":\"0200\"}"), (request.Method, request.Path, request.Body));
            Assert.StartsWith("Bearer ", request.Authorization);
            // Substring(7) removes "Bearer " before the token is decoded.
            Assert.Contains("session-1", TasksToken.DecodeJWTToken(request.Authorization.Substring(7)));
            Assert.Equal(HttpStatusCode.OK, TelnotorHttpClient.StatusCode);
            Assert.True(TelnotorHttpClient.IsSuccess);
        }

        [Fact]
        public async Task FinancialArrayReplyIsAListOfTransactions()
        {
            var server = Reply(200, "[{\"MessageType\":\"0810\",\"ResponseCode\":\"00\"},{\"MessageType\":\"0800\",\"KeyData\":\"ABCD\"}]");

            var reply = await TelnotorHttpClient.HttpResponse(ServiceType.GenerarToken, Call("v2/financial"), "{}", 2);
            await server;

            var list = Assert.IsType<List<Transaction>>(reply);
            // A JSON array reply is read as a list of transactions, kept in order.
            Assert.Equal(new[] { "0810", "0800" }, list.ConvertAll(t => t.MessageType));
            Assert.Equal("ABCD", list[1].KeyData);
        }

        [Fact]
        public async Task ErrorStatusThrowsWithTheServerMessageAndKeepsTheStatus()
        {
            var server = Reply(404, "{\"succeeded\":false,\"message\":\"1001\"}");

            var error = await Assert.ThrowsAsync<AppExcepcion>(() =>
                TelnotorHttpClient.HttpResponse<bool>(ServiceType.ValidateResponseService, Call("user/Login"), "{}", 2));
            await server;

            Assert.Equal(("1001", HttpStatusCode.NotFound), (error.Message, error.StatusCode));
            Assert.Equal(HttpStatusCode.NotFound, TelnotorHttpClient.StatusCode);
            Assert.False(TelnotorHttpClient.IsSuccess);
            // This call is sent without an Authorization header.
            Assert.Null(requests[0].Authorization);
        }

        [Fact]
        public async Task VerbPathAndReplyShapeFollowTheResource()
        {
            // The four replies answer the four calls below in order, because each call finishes
            // before the next one starts.
            var server = Task.Run(async () =>
            {
                await Reply(200, "{\"succeeded\":true}");
                await Reply(200, "true");
                await Reply(200, "{\"message\":\"ok\",\"data\":true}");
                await Reply(200, "{\"data\":{\"enrolledType\":2}}");
            });

            // A null body with this resource gives a DELETE to RequestURL. The reply comes back as
            // the raw string.
            var deleted = await TelnotorHttpClient.HttpResponse(ServiceType.GenerarToken, Call("registeredaccount", "registeredaccount/7"), null, 2);
            // This resource is read with GET at its own path, and the body "true" becomes true.
            var enrolled = await TelnotorHttpClient.HttpResponse<bool>(ServiceType.ValidateResponseService, Call("EnrolledUsers/ouod1", "registeredaccount/7"), string.Empty, 2);
            var registered = await TelnotorHttpClient.HttpResponse<bool>(ServiceType.ValidateResponseService, Call("user/Login"), "{}", 2);
            // HttpResponseSync sends a GET to RequestURL, query included, and returns the body
            // unparsed.
            var version = await TelnotorHttpClient.HttpResponseSync(Call("app/version/", "app/version/key?MajorVersion=1&Store=1"), 2);
            await server;

            Assert.Equal("{\"succeeded\":true}", deleted);
            Assert.Equal(true, enrolled);
            Assert.True(((ResponseAutentication<bool>)registered).Data);
            Assert.Equal("{\"data\":{\"enrolledType\":2}}", version);
            Assert.Equal(new[] { "DELETE /registeredaccount/7", "GET /EnrolledUsers/ouod1", "POST /user/Login", "GET /app/version/key?MajorVersion=1&Store=1" },
                requests.ConvertAll(r => r.Method + " " + r.Path));
        }
    }
}
