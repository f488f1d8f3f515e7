using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace garbeRex.Shared.HttpClient
{
    /// <summary>
    /// Resends a failed request a limited number of times, waiting longer after each listed status.
    /// </summary>
    public class RetryDelegatingHandler : DelegatingHandler
    {
        private const int MaxRetries = 3;

        protected override async Task<HttpResponseMessage> SendAsync(
            HttpRequestMessage httpRequestMessage, CancellationToken cancellationToken)
        {
            HttpResponseMessage responseMessage = null;
            // The first attempt and MaxRetries retries: four attempts in total for MaxRetries of 3.
            for (var i = 1; i <= MaxRetries + 1; i++)
            {
                // The failed response of the attempt before is released before it is replaced.
                responseMessage?.Dispose();
                responseMessage = await base.SendAsync(httpRequestMessage, cancellationToken);
                if (responseMessage.IsSuccessStatusCode)
                {
                    return responseMessage;
                }

                // Statuses not in the list are retried without waiting.
                if (HttpStatusCodesWorthRetrying.StatusCodes.Any(x => x == responseMessage.StatusCode))
                {
                    // Delay grows linearly: 100 ms after the first attempt, 200 ms after the
                    // second.
                    await Task.Delay(100 * i);
                }
            }
            // When every attempt fails, the last response is returned rather than an exception
            // thrown.
            return responseMessage;
        }
    }
}
