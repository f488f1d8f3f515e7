/*
 * An HTTP pipeline handler that asks the provider for a token before every request and, when one
 * is returned, sets the Authorization header from its type and access token, then passes the
 * request on to the next handler.
 */
using garbeRex.Shared.Models;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace garbeRex.Shared.HttpClient
{
    public class AuthorizationDelegatingHandler : DelegatingHandler
    {
        private readonly IAuthorizationTokenProvider _authorizationTokenProvider;

        public AuthorizationDelegatingHandler(IAuthorizationTokenProvider authorizationTokenProvider)
        {
            _authorizationTokenProvider = authorizationTokenProvider;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Token token = await _authorizationTokenProvider.GetToken();

            // A null token sends the request on without that header.
            if (token != null)
                request.Headers.Authorization = new AuthenticationHeaderValue(token.TokenType, token.AccessToken);

            return await base.SendAsync(request, cancellationToken);
        }
    }
}
