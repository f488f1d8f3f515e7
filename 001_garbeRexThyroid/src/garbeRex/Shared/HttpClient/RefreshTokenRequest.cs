/*
 * Builds the form fields of a refresh token grant; unlike the password request, every field,
 * version included, is added even when its argument is null.
 */
using System.Collections.Generic;

namespace garbeRex.Shared.HttpClient
{
    public class RefreshTokenRequest : Dictionary<string, string>
    {
        public RefreshTokenRequest(string refreshToken, string clientId, string clientSecret, string appVersion)
        {
            Add("grant_type", "refresh_token");
            Add("refresh_token", refreshToken);
            Add("client_id", clientId);
            Add("client_secret", clientSecret);
            Add("version", appVersion);
        }
    }
}
