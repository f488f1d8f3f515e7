/*
 * Reads JSON response bodies into objects with Json.NET, either by buffering the whole body as a
 * string or by streaming it through one shared serializer. It also lists the status codes after
 * which RetryDelegatingHandler pauses before its next attempt.
 */
using Newtonsoft.Json;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace garbeRex.Shared.HttpClient
{
    public static class HttpResponseMessageExtensions
    {
        private static readonly JsonSerializer _jsonSerializer = new JsonSerializer();

        public static async Task<T> ReadAsAsync<T>(this HttpResponseMessage message)
        {
            return JsonConvert.DeserializeObject<T>(await message.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Deserializes straight from the stream without building the body as one string; the
        /// stream and readers are disposed once deserialization returns.
        /// </summary>
        public static async Task<T> ReadStreamAsAsync<T>(this HttpResponseMessage httpResponseMessage)
        {
            using (var responseStream = await httpResponseMessage.Content.ReadAsStreamAsync())
            using (var sr = new StreamReader(responseStream))
            using (var jr = new JsonTextReader(sr))
                return _jsonSerializer.Deserialize<T>(jr);
        }
    }

    public static class HttpStatusCodesWorthRetrying
    {
        /// <summary>
        /// Failed responses with other codes are still retried, only without the pause.
        /// </summary>
        public static HttpStatusCode[] StatusCodes { get; } = new HttpStatusCode[]
        {
            HttpStatusCode.RequestTimeout, // 408
            HttpStatusCode.InternalServerError, // 500
            HttpStatusCode.BadGateway, // 502
            HttpStatusCode.PreconditionFailed,
            HttpStatusCode.GatewayTimeout, // 504
            HttpStatusCode.Forbidden,
            (HttpStatusCode)420
        };
    }
}
