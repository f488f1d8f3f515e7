/*
 * Contract to log in with a username and password, returning an authentication response.
 */
using System.Threading.Tasks;

namespace garbeRex.Thyroid.Services.Authentication
{
    public interface IAuthenticationService
    {
        Task<AuthenticationResponse> LoginAsync(string username, string password);
    }
}
