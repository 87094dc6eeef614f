/*
 * Every repository call goes through here: Call blocks on CallAsync, which uses PostAsync for the
 * HTTP exchange and OmniJson for both the request body and the reply. PostAsync reads the URL,
 * device id, app type, language and default timeout from the static Utils settings, so
 * InitWebService must run before the first call.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using LSRetail.Omni.Domain.DataModel.Base;
using Newtonsoft.Json.Linq;
using OmniUtils = LSRetail.Omni.Infrastructure.Data.Omniservice.Utils.Utils;

namespace LSRetail.Omni.Infrastructure.Data.Omniservice.Base
{
    /// <summary>
    /// Calls one operation of the back-office web service: posts the arguments by name as a JSON object
    /// to {Url}/{Operation} and reads the JSON result. An HTTP error carries {"StatusCode","Message"} and
    /// becomes an LSOmniException; a server that cannot be reached is a ServerConfigurationError.
    /// </summary>
    public static class WebService
    {
        /// <summary>
        /// One client is shared by all calls. Its own timeout is switched off so that the
        /// per-request cancellation below alone limits a call, even one longer than the client's
        /// default.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        /// <summary>
        /// GetResult rethrows the LSOmniException itself rather than wrapping it.
        /// ConfigureAwait(false) in the awaited code keeps the continuations from needing the
        /// blocked caller's context.
        /// </summary>
        public static T Call<T>(string operation, object args, int timeoutSeconds = 0) =>
            CallAsync<T>(operation, args, timeoutSeconds).GetAwaiter().GetResult();

        public static async Task<T> CallAsync<T>(string operation, object args, int timeoutSeconds = 0)
        {
            string json = await PostAsync(operation, args, timeoutSeconds).ConfigureAwait(false);
            // An empty reply gives null for reference types and zero for numbers; for example, an
            // operation with no result called as Call<object> returns null.
            if (string.IsNullOrEmpty(json))
                return default(T);
            return OmniJson.Deserialize<T>(json);
        }

        public static Task CallAsync(string operation, object args) => PostAsync(operation, args, 0);

        private static async Task<string> PostAsync(string operation, object args, int timeoutSeconds)
        {
            if (string.IsNullOrEmpty(OmniUtils.Url))
                throw new LSOmniException(StatusCode.ServerConfigurationError, "The web service URL is not set.");

            var request = new HttpRequestMessage(HttpMethod.Post, OmniUtils.Url.TrimEnd('/') + "/" + operation)
            {
                Content = new StringContent(OmniJson.Serialize(args ?? new object()), Encoding.UTF8, "application/json")
            };
            request.Headers.Add("DeviceId", OmniUtils.DeviceId ?? string.Empty);
            request.Headers.Add("AppType", OmniUtils.ApplicationType.ToString());
            request.Headers.Add("Language", OmniUtils.Language ?? "en");

            // Example: Ping(5) waits five seconds, while zero or a negative value falls back to
            // the configured Utils.Timeout.
            int seconds = timeoutSeconds > 0 ? timeoutSeconds : OmniUtils.Timeout;
            using (var cancel = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(seconds)))
            {
                HttpResponseMessage response;
                string body;
                try
                {
                    response = await Client.SendAsync(request, cancel.Token).ConfigureAwait(false);
                    body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                }
                catch (Exception ex) when (ex is HttpRequestException || ex is OperationCanceledException)
                {
                    // A timeout arrives here as OperationCanceledException from the token.
                    // Exceptions of any other type pass through unchanged.
                    throw new LSOmniException(StatusCode.ServerConfigurationError, "The server could not be reached: " + ex.Message);
                }

                if (!response.IsSuccessStatusCode)
                    throw ToException(response, body);
                return body;
            }
        }

        private static LSOmniException ToException(HttpResponseMessage response, string body)
        {
            StatusCode code = StatusCode.Error;
            string message = response.ReasonPhrase;
            try
            {
                JObject error = JObject.Parse(body);
                // A missing StatusCode reads as null and an unknown name fails to parse; both end
                // as StatusCode.Error. A missing Message keeps the reason phrase.
                if (!Enum.TryParse((string)error["StatusCode"], out code))
                    code = StatusCode.Error;
                message = (string)error["Message"] ?? message;
            }
            catch (Newtonsoft.Json.JsonException)
            {
                // A body that is not a JSON object, such as plain text, becomes the message
                // itself. An empty body leaves the reason phrase.
                message = string.IsNullOrEmpty(body) ? message : body;
            }
            return new LSOmniException(code, message);
        }
    }
}
