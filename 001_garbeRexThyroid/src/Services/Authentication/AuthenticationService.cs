/*
 * Logs in by posting the username, password and fixed client fields as a form to the relative
 * "Token" path of the configured API, then turns the reply into an AuthenticationResponse.
 * LoginAsync builds the field dictionary once and hands it to InternalLoginAsync. On a network
 * failure, cancellation or timeout, InternalLoginAsync calls itself with a higher retry count and
 * the same dictionary. A non-success status, or any other exception type, is logged and returned
 * as a failed response. The three retried exception types are rethrown only after the last
 * attempt.
 */
using garbeRex.Shared.Utils;
using garbeRex.Shared.Models;
using garbeRex.Thyroid.Translations;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace garbeRex.Thyroid.Services.Authentication
{
    public class AuthenticationService : IAuthenticationService
    {
        /// <summary>
        /// Retry ceiling checked against retryCount: attempts run with counts 0, 1 and 2, so a
        /// request is tried three times before the exception is rethrown.
        /// </summary>
        private const int MAX_RETRIES = 2;

        private readonly ILoggingService _loggingService;
        /// <summary>
        /// One client per service instance, and the 20-second Timeout applies to each attempt
        /// separately; an elapsed timeout surfaces as a cancellation exception, which is caught and
        /// retried below.
        /// </summary>
        private readonly HttpClient _httpClient;

        public AuthenticationService(ILoggingService loggingService)
        {
            _loggingService = loggingService;
            _httpClient = new HttpClient()
            {
                BaseAddress = new Uri(Configs.AppConfig.API_URL),
                Timeout = TimeSpan.FromSeconds(20),
            };
        }

        public async Task<AuthenticationResponse> LoginAsync(string username, string password)
        {
            IDictionary<string, string> keyValuePairs = CreateTokenRequestNameValueCollection(username, password);

            return await InternalLoginAsync(0, keyValuePairs);
        }

        private async Task<AuthenticationResponse> InternalLoginAsync(int retryCount, IDictionary<string, string> keyValuePairs)
        {
            try
            {
                // Content is rebuilt from the dictionary on every attempt because each attempt
                // disposes its own content.
                using (var formUrlEncodedContent = new FormUrlEncodedContent(keyValuePairs))
                {
                    using (var httpResponseMessage = await _httpClient.PostAsync("Token", formUrlEncodedContent))
                    {
                        string content = await httpResponseMessage.Content.ReadAsStringAsync();

                        if (httpResponseMessage.IsSuccessStatusCode)
                        {
                            var token = await JsonUtils.DeserializeAsync<Token>(content);

                            return new AuthenticationResponse()
                            {
                                IsSuccess = true,
                                SuccessValue = token,
                            };
                        }

                        // A rejected login is logged with its status, reason and body and is not
                        // retried.
                        _loggingService.LogException(new Exception($"StatusCode: {httpResponseMessage.StatusCode}, " +
                                                                    $"Reason: {httpResponseMessage.ReasonPhrase}, " +
                                                                    $"Content: {content}"));

                        return new AuthenticationResponse()
                        {
                            IsSuccess = false,
                            ErrorMessage = TextResource.AuthenticationFailed
                        };
                    }
                }
            }
            catch (HttpRequestException)
            {
                // A bare throw keeps the original exception and stack once retryCount reaches
                // MAX_RETRIES; earlier failures recurse with retryCount + 1.
                if (MAX_RETRIES == retryCount)
                {
                    throw;
                }

                return await InternalLoginAsync(retryCount + 1, keyValuePairs);
            }
            catch (OperationCanceledException)
            {
                if (MAX_RETRIES == retryCount)
                {
                    throw;
                }

                return await InternalLoginAsync(retryCount + 1, keyValuePairs);
            }
            catch (TimeoutException)
            {
                if (MAX_RETRIES == retryCount)
                {
                    throw;
                }

                return await InternalLoginAsync(retryCount + 1, keyValuePairs);
            }
            catch (Exception e)
            {
                // Any exception type not caught above is logged and reported with the generic
                // error text instead of being rethrown.
                _loggingService.LogException(e);

                return new AuthenticationResponse()
                {
                    IsSuccess = false,
                    ErrorMessage = TextResource.ErrorMessage
                };
            }
        }

        /// <summary>
        /// Form fields for an OAuth 2.0 password-grant token request; the client fields are the
        /// same fixed strings for every login.
        /// </summary>
        private IDictionary<string, string> CreateTokenRequestNameValueCollection(string username, string password)
        {
            return new Dictionary<string, string>
            {
                { "username", username },
                { "password", password },
                { "grant_type", "password" },
                { "client_id", "YOUR_CLIENT_ID" },
                { "client_secret", "YOUR_CLIENT_SECRET" }
            };
        }
    }
}
