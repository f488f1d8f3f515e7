/*
 * Keeps the authorization token, culture code, username and app version in Xamarin.Forms
 * Application.Current.Properties, the app's persisted key/value dictionary. Each getter returns
 * null when its key is absent. Each store method adds or overwrites its key, then calls
 * SavePropertiesAsync and returns that task so the caller can await the write. The token is kept
 * as a JSON string and turned back into a Token on read. Application.Current must exist before any
 * call.
 */
using garbeRex.Shared.Models;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Services
{
    public class ApplicationStore : IApplicationStore
    {
        /// <summary>
        /// These strings are the dictionary keys; changing one leaves values saved under the old
        /// key unreachable.
        /// </summary>
        private const string APP_VERSION_KEY = "APP_VERSION_KEY";
        private const string AUTHORIZATION_TOKEN_KEY = "TOKEN";
        private const string CULTURE_CODE_KEY = "CULTURE_CODE_KEY";
        private const string USERNAME_KEY = "USERNAME_KEY";

        public Token GetAuthorizationToken()
        {
            if (Application.Current.Properties.ContainsKey(AUTHORIZATION_TOKEN_KEY))
            {
                // The cast to string holds because StoreAuthorizationTokenAsync is the only code
                // here that writes this key, and it writes serialized JSON.
                return JsonConvert.DeserializeObject<Token>((string)Application.Current.Properties[AUTHORIZATION_TOKEN_KEY]);
            }

            // Null means no token has been stored, for example before the first sign-in.
            return null;
        }

        public string GetCultureCode()
        {
            if (Application.Current.Properties.ContainsKey(CULTURE_CODE_KEY))
            {
                return (string)Application.Current.Properties[CULTURE_CODE_KEY];
            }

            return null;
        }

        public string GetUsername()
        {
            if (Application.Current.Properties.ContainsKey(USERNAME_KEY))
            {
                return (string)Application.Current.Properties[USERNAME_KEY];
            }

            return null;
        }

        public Task StoreCultureCodeAsync(string cultureCode)
        {
            // Add would throw for a key that already exists, so an existing entry is overwritten
            // through the indexer instead.
            if (Application.Current.Properties.ContainsKey(CULTURE_CODE_KEY))
            {
                Application.Current.Properties[CULTURE_CODE_KEY] = cultureCode;
            }
            else
            {
                Application.Current.Properties.Add(CULTURE_CODE_KEY, cultureCode);
            }

            // Persists the whole Properties dictionary, not just this key, and returns the pending
            // save for the caller to await.
            return Application.Current.SavePropertiesAsync();
        }

        public Task StoreAuthorizationTokenAsync(Token token)
        {
            // This is only JSON serialization with no encryption, so the token is readable
            // wherever the properties file is.
            var serializedToken = JsonConvert.SerializeObject(token);
            if (Application.Current.Properties.ContainsKey(AUTHORIZATION_TOKEN_KEY))
            {
                Application.Current.Properties[AUTHORIZATION_TOKEN_KEY] = serializedToken;
            }
            else
            {
                Application.Current.Properties.Add(AUTHORIZATION_TOKEN_KEY, serializedToken);
            }

            return Application.Current.SavePropertiesAsync();
        }

        public Task StoreUsernameAsync(string username)
        {
            if (Application.Current.Properties.ContainsKey(USERNAME_KEY))
            {
                Application.Current.Properties[USERNAME_KEY] = username;
            }
            else
            {
                Application.Current.Properties.Add(USERNAME_KEY, username);
            }

            return Application.Current.SavePropertiesAsync();
        }

        public Task StoreAppVersionAsync(string appVersion)
        {
            // Same add-or-overwrite pattern as the other store methods, with the test inverted.
            if (!Application.Current.Properties.ContainsKey(APP_VERSION_KEY))
            {
                Application.Current.Properties.Add(APP_VERSION_KEY, appVersion);
            }
            else
            {
                Application.Current.Properties[APP_VERSION_KEY] = appVersion;
            }
            return Application.Current.SavePropertiesAsync();
        }

        public string GetAppVersion()
        {
            if (Application.Current.Properties.ContainsKey(APP_VERSION_KEY))
            {
                // Null means no version was stored yet, as on a first launch.
                return (string)Application.Current.Properties[APP_VERSION_KEY];
            }

            return null;
        }
    }
}
