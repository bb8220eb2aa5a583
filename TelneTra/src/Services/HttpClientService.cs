using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelneTra.Helpers;
using TelneTra.Models;

namespace TelneTra.Services
{
    public static class HttpClientService
    {
        /// <summary>
        /// One instance is created once, so every service call through Client reuses the same
        /// HttpClient.
        /// </summary>
        public static HttpClientServiceClient Client { get; } = new HttpClientServiceClient();
    }

    /// <summary>
    /// Sends JSON requests to Constants.BaseUrl plus the given path. Every call except the NoJwt
    /// ones carries the stored access token as a bearer token. A failed status throws an
    /// Exception whose message is the numeric status; a declined payment throws
    /// PaymentProcessingException.
    /// </summary>
    public class HttpClientServiceClient
    {
        private readonly HttpClient httpClient = new HttpClient();

        public Task<T> GetItem<T>(string url) => Send<T>(HttpMethod.Get, Url(url), null, true);

        public Task<T> GetItemNoJwt<T>(string url) => Send<T>(HttpMethod.Get, Url(url), null, false);

        public Task<T> GetItemNoJwt<T>(Uri url) => Send<T>(HttpMethod.Get, url, null, false);

        /// <summary>
        /// Hands back the response itself (T is HttpResponseMessage) and does not throw on a
        /// failed status.
        /// </summary>
        public async Task<T> GetItemNoJwtResponse<T>(string url)
        {
            // The double cast compiles for any T but throws InvalidCastException at run time
            // unless T accepts an HttpResponseMessage.
            return (T)(object)await httpClient.SendAsync(await CreateRequest(HttpMethod.Get, Url(url), null, false));
        }

        public Task<T> PostItem<T>(string body, string url) => Send<T>(HttpMethod.Post, Url(url), body, true);

        public Task<T> PutItem<T>(string body, string url) => Send<T>(HttpMethod.Put, Url(url), body, true);

        public Task<T> DeleteItem<T>(string url) => Send<T>(HttpMethod.Delete, Url(url), null, true);

        public Task<T> DeleteItem<T>(string body, string url) => Send<T>(HttpMethod.Delete, Url(url), body, true);

        public Task<T> PostPaymentItem<T>(string body, string url) => Send<T>(HttpMethod.Post, Url(url), body, true, true);

        public Task<T> PutPaymentItem<T>(string body, string url) => Send<T>(HttpMethod.Put, Url(url), body, true, true);

        /// <summary>
        /// Plain concatenation with no separator added, so the slash between BaseUrl and path must
        /// come from one of them.
        /// </summary>
        private static Uri Url(string path) => new Uri(Constants.BaseUrl + path);

        private async Task<HttpRequestMessage> CreateRequest(HttpMethod method, Uri url, string body, bool withJwt)
        {
            var request = new HttpRequestMessage(method, url);
            if (body != null)
            {
                request.Content = new StringContent(body, Encoding.UTF8, "application/json");
            }
            // When withJwt is false, or the stored token is null or empty, the request still goes
            // out, just without an Authorization header.
            var token = withJwt ? await SecureStorageHelper.GetKey(StorageKey.AccessToken) : null;
            if (!string.IsNullOrEmpty(token))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }
            return request;
        }

        private async Task<T> Send<T>(HttpMethod method, Uri url, string body, bool withJwt, bool isPayment = false)
        {
            var response = await httpClient.SendAsync(await CreateRequest(method, url, body, withJwt));
            // The body is read before the status check so the payment error JSON below can be
            // parsed from it.
            var content = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                // A declined payment answers {"processorErrorCode":"...","processorErrorDescription":"..."}.
                var error = isPayment ? JsonConvert.DeserializeObject<JObject>(content) : null;
                // A payment failure whose body has no processorErrorCode falls through to the
                // generic status exception.
                if (error?["processorErrorCode"] != null)
                {
                    throw new PaymentProcessingException((string)error["processorErrorCode"], (string)error["processorErrorDescription"]);
                }
                throw new Exception(((int)response.StatusCode).ToString());
            }
            // An empty success body deserializes to default(T) rather than throwing.
            return JsonConvert.DeserializeObject<T>(content);
        }
    }
}
