/*
 * Sends every service request. Create builds a client and stores it as Current, and the services
 * call Send, which resolves the path against the configured base address, adds the app credentials
 * and an optional bearer token, and serializes the body as JSON. A non-success status becomes a
 * ServiceException carrying the status and a message taken from the reply, and an empty success
 * reply yields the default of T. One HttpClient is shared by all instances.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FenroRio.Services
{
    public class FenroRioServiceClient
    {
        static readonly HttpClient Http = new HttpClient();
        /// <summary>
        /// Null properties are left out of request bodies, and the same settings are used to read
        /// replies.
        /// </summary>
        static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

        public static FenroRioServiceClient Current { get; private set; }

        public FenroRioServiceAccess.EnvironmentsTypes Environment { get; private set; }
        public string AppId { get; private set; }
        public string AppSecret { get; private set; }
        public string NaylahIdentityClientId { get; private set; }
        public string AccessToken { get; set; }

        public Uri ServiceUri => FenroRioServiceAccess.ServiceUri;
        /// <summary>
        /// The leading slash makes this resolve at the host root, discarding any base path.
        /// </summary>
        public Uri IdentityUri => new Uri(ServiceUri, "/identity/");

        public static FenroRioServiceClient Create(FenroRioServiceAccess.EnvironmentsTypes environment, string appId, string appSecret, string naylahIdentityClientId)
        {
            // Also sets the global environment named in the missing-address error; each call
            // replaces Current.
            FenroRioServiceAccess.CurrentEnvironment = environment;
            return Current = new FenroRioServiceClient { Environment = environment, AppId = appId, AppSecret = appSecret, NaylahIdentityClientId = naylahIdentityClientId };
        }

        /// <summary>
        /// Affects every later request and the encryption key derived from these two values.
        /// </summary>
        public void ChangeApplicationInfo(string appId, string appSecret)
        {
            AppId = appId;
            AppSecret = appSecret;
        }

        public Task<T> Send<T>(HttpMethod method, string path, object body = null) => Send<T>(method, new Uri(ServiceUri, path), body);

        public async Task<T> Send<T>(HttpMethod method, Uri uri, object body = null)
        {
            using (var request = new HttpRequestMessage(method, uri))
            {
                request.Headers.Add("AppId", AppId ?? "");
                request.Headers.Add("AppSecret", AppSecret ?? "");
                // The Authorization header is sent only once a token has been assigned.
                if (!string.IsNullOrEmpty(AccessToken))
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", AccessToken);
                if (body != null)
                    request.Content = new StringContent(JsonConvert.SerializeObject(body, JsonSettings), Encoding.UTF8, "application/json");
                using (var response = await Http.SendAsync(request).ConfigureAwait(false))
                {
                    // Binary replies skip text decoding; a failed binary request falls through to
                    // the text path so the error is still reported.
                    if (typeof(T) == typeof(byte[]) && response.IsSuccessStatusCode)
                        return (T)(object)await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                        throw new ServiceException(response.StatusCode, ErrorMessage(response.StatusCode, text));
                    return string.IsNullOrWhiteSpace(text) ? default(T) : JsonConvert.DeserializeObject<T>(text, JsonSettings);
                }
            }
        }

        static string ErrorMessage(HttpStatusCode status, string text)
        {
            try
            {
                // A JSON object's "message" property is matched case-insensitively, so {"Message":
                // "invalid"} gives the message invalid; an object without it returns the raw text.
                if (JToken.Parse(text) is JObject json)
                    return (string)json.Properties().FirstOrDefault(p => p.Name.Equals("message", StringComparison.OrdinalIgnoreCase))?.Value ?? text;
            }
            catch (JsonException)
            {
            }
            // Non-JSON text is returned trimmed, and an empty body gives a generic message with
            // the number and name, for example 503 (ServiceUnavailable).
            return string.IsNullOrWhiteSpace(text) ? $"O serviço respondeu com erro {(int)status} ({status})." : text.Trim();
        }
    }
}
