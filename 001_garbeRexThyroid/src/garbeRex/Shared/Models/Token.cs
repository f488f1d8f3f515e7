/*
 * Holds the token response deserialized by Json.NET, mapping its snake_case and dotted JSON names
 * onto properties; AuthorizationDelegatingHandler builds the Authorization header from TokenType
 * and AccessToken.
 */
using Newtonsoft.Json;
using System;

namespace garbeRex.Shared.Models
{
    public class Token
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }

        [JsonProperty("token_type")]
        public string TokenType { get; set; }

        /// <summary>
        /// Lifetime in seconds, as in the OAuth expires_in field; ExpirationDate is read separately
        /// from .expires, and the two are not reconciled here.
        /// </summary>
        [JsonProperty("expires_in")]
        public int ExpiresIn { get; set; }

        [JsonProperty("scope")]
        public string Scope { get; set; }

        [JsonProperty(".expires")]
        public DateTime ExpirationDate { get; set; }

        [JsonProperty(".issued")]
        public DateTime IssuedDate { get; set; }

        [JsonProperty("FirstName")]
        public string FirstName { get; set; }

        [JsonProperty("LastName")]
        public string LastName { get; set; }

        [JsonProperty("userName")]
        public string UserName { get; set; }

        [JsonProperty("patientId")]
        public long PatientId { get; set; }
    }
}
