/*
 * Calls a remote HTTP API to fetch option data for a culture and to post a serialized echography
 * for its result. Each public method starts a private recursive worker at attempt 0. Transport
 * errors and timeouts recurse with the count plus one until MAX_RETRIES is reached, and then they
 * are rethrown. Other exceptions and non-success responses are logged and become a failed
 * ApiResponse. On a 401, the echography path refreshes the token, stores it and recurses with the
 * new token.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using garbeRex.Shared.Models;
using garbeRex.Shared.Utils;
using garbeRex.Thyroid.Models;
using garbeRex.Thyroid.Repository.Models;
using garbeRex.Thyroid.Repository.Models.ComboData;
using garbeRex.Thyroid.Translations;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Services
{
    public class ApiServiceV2 : IApiService
    {
        /// <summary>
        /// Counts extra attempts, not total ones: workers start at 0 and rethrow once the count
        /// equals 2, so a request is sent at most three times.
        /// </summary>
        private const int MAX_RETRIES = 2;

        private readonly ILoggingService _loggingService;
        private readonly IApplicationStore _applicationStore;
        /// <summary>
        /// One client serves every request of this instance, so a header set on its
        /// DefaultRequestHeaders stays on all later requests, the refresh call included.
        /// </summary>
        private readonly HttpClient _httpClient;

        public ApiServiceV2(ILoggingService loggingService, IApplicationStore applicationStore)
        {
            _loggingService = loggingService;
            _applicationStore = applicationStore;
            _httpClient = this.CreateHttpClient();
        }

        /// <summary>
        /// Relative paths such as "api/Thyroid" and "token" resolve against this base address;
        /// hitting the 20-second timeout surfaces as an OperationCanceledException, which the
        /// workers retry.
        /// </summary>
        private HttpClient CreateHttpClient()
        {
            return new HttpClient()
            {
                BaseAddress = new Uri(Configs.AppConfig.API_URL),
                Timeout = TimeSpan.FromSeconds(20),
            };
        }

        public async Task<ApiResponse<ComboData>> GetComboDataAsync(string currentCulture)
        {
            return await this.InternalGetComboDataAsync(0, currentCulture);
        }

        /// <summary>
        /// retryCount holds the attempts already made; with MAX_RETRIES 2 the calls run with 0, 1
        /// and 2, and a third failure is rethrown to the caller.
        /// </summary>
        private async Task<ApiResponse<ComboData>> InternalGetComboDataAsync(int retryCount, string currentCulture)
        {
            try
            {
                // The culture becomes the last path segment, e.g. "en" gives
                // "api/ThyroidOptions/en".
                using (var httpResponseMessage = await _httpClient.GetAsync("api/ThyroidOptions/" + currentCulture))
                {
                    // Read before the status check so the body can go into the error log too.
                    var responseContent = await httpResponseMessage.Content.ReadAsStringAsync();

                    if (httpResponseMessage.IsSuccessStatusCode)
                    {
                        var comboData = await JsonUtils.DeserializeAsync<ComboData>(responseContent);

                        return new ApiResponse<ComboData>
                        {
                            IsSuccess = true,
                            SuccessValue = comboData,
                        };
                    }
                    else
                    {
                        _loggingService.LogException(new Exception($"StatusCode: {httpResponseMessage.StatusCode}, " +
                            $"Reason: {httpResponseMessage.ReasonPhrase}, " +
                            $"Content: {responseContent}"));

                        return new ApiResponse<ComboData>
                        {
                            IsSuccess = false
                        };
                    }
                }
            }
            catch (HttpRequestException)
            {
                // A rethrow or recursive call made inside a catch block is not caught by the
                // sibling handlers, so the final failure leaves the method.
                if (MAX_RETRIES == retryCount)
                {
                    throw;
                }
                return await this.InternalGetComboDataAsync(retryCount + 1, currentCulture);
            }
            catch (OperationCanceledException)
            {
                if (MAX_RETRIES == retryCount)
                {
                    throw;
                }
                return await this.InternalGetComboDataAsync(retryCount + 1, currentCulture);
            }
            catch (TimeoutException)
            {
                if (MAX_RETRIES == retryCount)
                {
                    throw;
                }
                return await this.InternalGetComboDataAsync(retryCount + 1, currentCulture);
            }
            catch (Exception exception)
            {
                // Any other exception, such as a deserialization failure, is logged and reported
                // as a failure without a retry.
                _loggingService.LogException(exception);
                return new ApiResponse<ComboData>
                {
                    IsSuccess = false
                };
            }
        }

        public async Task<ApiResponse<EchographyResult>> GetEchographyResultAsync(Echography echography, Token token) 
        {
            // Serialized once, outside the worker's try, so every retry resends the same body and
            // a serialization error reaches the caller directly.
            var serializedEchography = await JsonUtils.SerializeAsync(echography);
            return await this.InternalGetEchographyResultAsync(0, serializedEchography, token);
        }

        private async Task<ApiResponse<EchographyResult>> InternalGetEchographyResultAsync(int retryCount, string serializedEchography, Token token)
        {
            try
            {
                // Reassigned on every attempt so the shared client carries the token this attempt
                // was given.
                this._httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(token.TokenType, token.AccessToken);

                using (var stringContent = new StringContent(serializedEchography, Encoding.UTF8, "application/json"))
                using (var httpResponseMessage = await _httpClient.PostAsync("api/Thyroid", stringContent))
                {
                    var responseContent = await httpResponseMessage.Content.ReadAsStringAsync();

                    if (httpResponseMessage.IsSuccessStatusCode)
                    {
                        var echographyScore = await JsonUtils.DeserializeAsync<EchographyResult>(responseContent);
                        return new ApiResponse<EchographyResult>
                        {
                            IsSuccess = true,
                            SuccessValue = echographyScore,
                        };
                    }
                    else if (httpResponseMessage.StatusCode == HttpStatusCode.Unauthorized && retryCount < MAX_RETRIES)
                    {
                        // A 401 tries one refresh while attempts are left; if the refresh fails, or
                        // none are left, the method falls through to logging and returns a failure.
                        var refreshedToken = await this.RefreshTokenAsync(token);
                        if (refreshedToken != null)
                        {
                            // Stored before the retry, so the refreshed token is kept even if the
                            // retried request fails.
                            await _applicationStore.StoreAuthorizationTokenAsync(refreshedToken);
                            // This call is inside the try, so an exception it rethrows at its
                            // limit is caught again here and retried with this level's smaller
                            // count and older token.
                            return await this.InternalGetEchographyResultAsync(retryCount + 1, serializedEchography, refreshedToken);
                        }
                    }

                    _loggingService.LogException(new Exception($"StatusCode: {httpResponseMessage.StatusCode}, " +
                            $"Reason: {httpResponseMessage.ReasonPhrase}, " +
                            $"Content: {responseContent}"));

                    return new ApiResponse<EchographyResult>
                    {
                        IsSuccess = false,
                        ErrorMessage = TextResource.ErrorMessage,
                    };
                }
            }
            catch (HttpRequestException )
            {
                // Network failures inside RefreshTokenAsync also land here, since the refresh runs
                // within this try, and are retried with the old token.
                if (MAX_RETRIES == retryCount)
                {
                    throw;
                }
                return await this.InternalGetEchographyResultAsync(retryCount + 1, serializedEchography, token);
            }
            catch (OperationCanceledException)
            {
                if (MAX_RETRIES == retryCount)
                {
                    throw;
                }
                return await this.InternalGetEchographyResultAsync(retryCount + 1, serializedEchography, token);
            }
            catch (TimeoutException)
            {
                if (MAX_RETRIES == retryCount)
                {
                    throw;
                }
                return await this.InternalGetEchographyResultAsync(retryCount + 1, serializedEchography, token);
            }
            catch (Exception exception)
            {
                _loggingService.LogException(exception);
                return new ApiResponse<EchographyResult>
                {
                    IsSuccess = false,
                    ErrorMessage = TextResource.ErrorMessage,
                };
            }
        }

        /// <summary>
        /// Posts a form-urlencoded refresh_token grant to the relative "token" path; a non-success
        /// status yields null, and exceptions from the send propagate to the caller's handlers.
        /// </summary>
        private async Task<Token> RefreshTokenAsync(Token token)
        {
            var bodyContent = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("grant_type", "refresh_token"),
                new KeyValuePair<string, string>("refresh_token", token.RefreshToken),
                new KeyValuePair<string, string>("client_id", "YOUR_CLIENT_ID"),
                new KeyValuePair<string, string>("client_secret", "YOUR_CLIENT_SECRET"),
            });

            using (var httpResponseMessage = await this._httpClient.PostAsync("token", bodyContent))
            {
                if (httpResponseMessage.IsSuccessStatusCode)
                {
                    var responseContent = await httpResponseMessage.Content.ReadAsStringAsync();

                    return await JsonUtils.DeserializeAsync<Token>(responseContent);
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
