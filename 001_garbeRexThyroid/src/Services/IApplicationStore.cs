/*
 * Holds four values as pairs of methods: app version, culture code, authorization token and
 * username. Each value is written by an async Store method and read back by a synchronous Get.
 */
using garbeRex.Shared.ExtensionMethods;
using garbeRex.Shared.Models;
using System.Threading.Tasks;

namespace garbeRex.Thyroid.Services
{
    public interface IApplicationStore
    {
        Task StoreAppVersionAsync(string appVersion);
        string GetAppVersion();

        Task StoreCultureCodeAsync(string cultureCode);
        string GetCultureCode();

        Task StoreAuthorizationTokenAsync(Token token);
        Token GetAuthorizationToken();

        Task StoreUsernameAsync(string username);
        string GetUsername();        
    }
}
