/*
 * Builds the form fields of a password grant token request as a dictionary; version and
 * security_code are added only when their arguments are non-null, so omitted values send no field
 * at all.
 */
using System.Collections.Generic;

namespace garbeRex.Shared.HttpClient
{
    public class AuthenticationRequest : Dictionary<string, string>
    {
        public AuthenticationRequest(string username, string password, string clientId, string clientSecret = "secret", string appVersion = null, string securityCode = null)
        {
            Add("grant_type", "password");
            Add("username", username);
            Add("password", password);
            Add("client_id", clientId);
            Add("client_secret", clientSecret);

            if (appVersion != null)
                Add("version", appVersion);

            if (securityCode != null)
                Add("security_code", securityCode);
        }
    }
}
