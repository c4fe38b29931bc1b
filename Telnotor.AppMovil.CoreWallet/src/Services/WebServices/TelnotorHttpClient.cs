// The app's HTTP client for the wallet web services. Wire format (JSON over HTTP, UTF-8):
//
// URL      ConfigurationParameters.UrlWebServices + "/" + path. HttpResponse takes the path from
//          RequestURL when RequestURL extends the current Resource (e.g. "registeredaccount/{id}"),
//          otherwise from Resource; HttpResponseSync always takes RequestURL (query included).
// Verb     HttpResponseSync: GET (app/version/{key}?..., tables/owner/{key}?...).
//          HttpResponse: DELETE for Resource "registeredaccount" (path registeredaccount/{id}),
//          GET for Resources under "EnrolledUsers/" (EnrolledUsers/{ouod},
//          EnrolledUsers/typeenrolledusers/{ouod}), POST for every other Resource
//          (v2/financial, v2/auth/users, v2/authv2/users, user/Login, user/Terms, EnrolledUsers,
//          enrolledusers/attempts, synchronizer/tables/user, TraceabilityBanners, getaccounts).
// Headers  Accept: application/json; Content-Type: application/json when there is a body;
//          Authorization: Bearer <JWT> when RequestParameters marks the service type as
//          authenticated. The JWT is HS256, signed with AppSecretKey (TasksToken.GetJWTToken):
//          - AutenticarUsuario, UsuarioVerifyV2: claims {nonce, epoch, user: DataServices (the
//            UserAuthenticationCredentials {password, device{...}})}; with IntegrateDataEncryption
//            the claims become {Message: base64 AES-256-ECB/PKCS7 of the claims JSON, key =
//            SHA256(UTF-8 of AppKey without '-')}.
//          - GenerarToken, CoreWallet, BlockCard: claims {nonce, epoch, token: <jti of the session>}.
//          - ValidateResponseService, PostRegisterTermsAndConditions and the GETs of
//            HttpResponseSync: no Authorization header.
// Body     the requestData string as given (Newtonsoft, PascalCase names unless a JsonProperty
//          says otherwise: a Transaction for v2/financial, UserDevice, UserInfo, UserTableRequest,
//          or anonymous objects); none when requestData is null or empty and for GET/DELETE.
// Replies  2xx:
//          - v2/financial: a Transaction object, or a JSON array of Transaction objects
//            (PascalCase names, read case-insensitively) -> Transaction / List<Transaction>.
//          - HttpResponse<T>: a JSON object {"message": "...", "data": T} -> ResponseAutentication<T>,
//            or a bare JSON value (e.g. true for the EnrolledUsers calls) -> T.
//          - any other resource: the body text, returned as is (envelopes with camelCase keys
//            "succeeded", "message", "data", as the callers read them case-sensitively).
//          After a successful AutenticarUsuario/UsuarioVerifyV2 call, data.token must be a JWT
//          whose payload has "jti": that payload is kept in Settings.TokenUserAccountData and its
//          jti goes in the "token" claim of the later financial calls.
//          Non-2xx: {"succeeded": false, "message": "<text or message id>", "errors": [...]};
//          the call throws AppExcepcion with that message (or the first error, or the reason
//          phrase), the status code and the body in JsonTransaction.
// Timeout  ConfigurationParameters.TimeoutSeconds per attempt (seconds; 0 or less keeps 100 s).
// Retries  numberOfRetries more attempts when no reply arrives (connection failure or timeout);
//          a reply with any status is final. StatusCode and IsSuccess keep the last reply's status
//          (StatusCode null when no reply arrived).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Telnotor.AppMovil.CoreWallet.Helpers.Cache;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Models.DataServices;
using Telnotor.AppMovil.CoreWallet.Models.Exception;
using Telnotor.AppMovil.CoreWallet.Models.Services.Configuration;
using Telnotor.AppMovil.CoreWallet.Models.Services.Response;

namespace Telnotor.AppMovil.CoreWallet.Services.WebServices
{
    /// <summary>
    /// Sends the app's requests to the wallet web services and hands back the reply in the shape
    /// each caller reads (see the wire format above).
    /// </summary>
    public static class TelnotorHttpClient
    {
        private const string FinancialResource = "v2/financial";

        private static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        /// <summary>
        /// Status of the last reply; null when no reply arrived or a caller has cleared it.
        /// </summary>
        public static HttpStatusCode? StatusCode { get; set; }

        /// <summary>
        /// Whether the last reply had a 2xx status.
        /// </summary>
        public static bool IsSuccess { get; private set; }

        /// <summary>
        /// Sends a request; a financial reply comes back as Transaction or List&lt;Transaction&gt;,
        /// any other as the body text.
        /// </summary>
        public static async Task<object> HttpResponse(ServiceType serviceType, DataServiceSettings settings, string requestData, int numberOfRetries)
        {
            string path = GetPath(settings.ConfigurationParameters);
            string reply = await SendAsync(GetMethod(settings.ConfigurationParameters.Resource), path, serviceType, settings, requestData, numberOfRetries);

            if (!path.StartsWith(FinancialResource, StringComparison.OrdinalIgnoreCase))
            {
                return reply;
            }
            JToken json = JToken.Parse(reply);
            return json.Type == JTokenType.Array ? (object)json.ToObject<List<Transaction>>() : json.ToObject<Transaction>();
        }

        /// <summary>
        /// Sends a request whose reply is a ResponseAutentication&lt;T&gt; object, or a bare T.
        /// </summary>
        public static async Task<object> HttpResponse<T>(ServiceType serviceType, DataServiceSettings settings, string requestData, int numberOfRetries)
        {
            string reply = await SendAsync(GetMethod(settings.ConfigurationParameters.Resource), GetPath(settings.ConfigurationParameters), serviceType, settings, requestData, numberOfRetries);
            JToken json = JToken.Parse(reply);

            if (json.Type != JTokenType.Object)
            {
                return json.ToObject<T>();
            }
            if (GetRequestParameters(serviceType, requestData).AuthenticationType == AuthType.JWTAuthenticationUser)
            {
                KeepSessionToken((JObject)json);
            }
            return json.ToObject<ResponseAutentication<T>>();
        }

        /// <summary>
        /// GETs RequestURL and returns the body text.
        /// </summary>
        public static Task<string> HttpResponseSync(DataServiceSettings settings, int numberOfRetries)
        {
            return SendAsync(HttpMethod.Get, settings.ConfigurationParameters.RequestURL, null, settings, null, numberOfRetries);
        }

        private static string GetPath(ConfigurationParameters parameters)
        {
            // RequestURL is shared and often stale; it is used only when it was built from the
            // current Resource.
            return !string.IsNullOrEmpty(parameters.Resource) && parameters.RequestURL != null
                && parameters.RequestURL.StartsWith(parameters.Resource + "/", StringComparison.Ordinal)
                ? parameters.RequestURL : parameters.Resource;
        }

        private static HttpMethod GetMethod(string resource)
        {
            if (resource == "registeredaccount")
                return HttpMethod.Delete;
            if (resource != null && resource.StartsWith("EnrolledUsers/", StringComparison.Ordinal))
                return HttpMethod.Get;
            return HttpMethod.Post;
        }

        private static async Task<string> SendAsync(HttpMethod method, string path, ServiceType? serviceType, DataServiceSettings settings, string requestData, int numberOfRetries)
        {
            ConfigurationParameters parameters = settings.ConfigurationParameters;
            string url = parameters.UrlWebServices.TrimEnd('/') + "/" + path.TrimStart('/');
            string authorization = serviceType == null ? null : GetAuthorization(serviceType.Value, settings, requestData);
            TimeSpan timeout = parameters.TimeoutSeconds > 0 ? TimeSpan.FromSeconds(parameters.TimeoutSeconds) : TimeSpan.FromSeconds(100);

            for (int attempt = 0; ; attempt++)
            {
                using (var request = new HttpRequestMessage(method, url))
                using (var cancellation = new CancellationTokenSource(timeout))
                {
                    request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    if (authorization != null)
                        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", authorization);
                    if (method == HttpMethod.Post && !string.IsNullOrEmpty(requestData))
                        request.Content = new StringContent(requestData, Encoding.UTF8, "application/json");

                    HttpResponseMessage response;
                    try
                    {
                        StatusCode = null;
                        IsSuccess = false;
                        response = await client.SendAsync(request, cancellation.Token);
                    }
                    catch (System.Exception ex) when (ex is HttpRequestException || ex is OperationCanceledException)
                    {
                        if (attempt < numberOfRetries)
                            continue;
                        throw new AppExcepcion($"Sin respuesta del servicio {path}: {ex.Message}", ex)
                        {
                            ExceptionType = AppExcepcion.Type.Error,
                            DateTimeException = DateTime.Now
                        };
                    }

                    using (response)
                    {
                        string reply = await response.Content.ReadAsStringAsync();
                        StatusCode = response.StatusCode;
                        IsSuccess = response.IsSuccessStatusCode;
                        if (!IsSuccess)
                        {
                            throw new AppExcepcion(GetErrorMessage(reply, response))
                            {
                                StatusCode = response.StatusCode,
                                JsonTransaction = reply,
                                Description = reply,
                                ExceptionType = AppExcepcion.Type.Error,
                                DateTimeException = DateTime.Now
                            };
                        }
                        return reply;
                    }
                }
            }
        }

        private static string GetAuthorization(ServiceType serviceType, DataServiceSettings settings, string requestData)
        {
            RequestParameters requestParameters = GetRequestParameters(serviceType, requestData);
            if (!requestParameters.AuthenticationRequired)
                return null;
            switch (requestParameters.AuthenticationType)
            {
                case AuthType.JWTAuthenticationUser:
                    return TasksToken.GetJWTToken(settings, true);
                case AuthType.TokenJWT:
                case AuthType.TokenJWTFinancial:
                    return TasksToken.GetJWTToken(settings, false);
                default:
                    return TasksToken.GetJWTToken(settings);
            }
        }

        private static RequestParameters GetRequestParameters(ServiceType serviceType, string requestData)
        {
            var requestParameters = new RequestParameters();
            requestParameters.SetConfigurationParameters(serviceType, requestData);
            return requestParameters;
        }

        /// <summary>
        /// Keeps the payload of the session JWT (data.token) that an authentication reply brings.
        /// </summary>
        private static void KeepSessionToken(JObject reply)
        {
            string token = (reply.GetValue("data", StringComparison.OrdinalIgnoreCase) as JObject)?
                .GetValue("token", StringComparison.OrdinalIgnoreCase)?.ToString();
            if (!string.IsNullOrEmpty(token))
            {
                Settings.TokenUserAccountData = TasksToken.DecodeJWTToken(token);
            }
        }

        private static string GetErrorMessage(string reply, HttpResponseMessage response)
        {
            try
            {
                ServiceResponse serviceResponse = JsonConvert.DeserializeObject<ServiceResponse>(reply);
                if (!string.IsNullOrEmpty(serviceResponse?.Message))
                    return serviceResponse.Message;
                if (serviceResponse?.Errors != null && serviceResponse.Errors.Count > 0)
                    return serviceResponse.Errors[0];
            }
            catch (JsonException)
            {
            }
            return $"{(int)response.StatusCode} {response.ReasonPhrase}";
        }
    }
}
