/*
 * Contract to fetch a Token asynchronously, and to invalidate or reset it synchronously.
 */
using System.Threading.Tasks;
using garbeRex.Shared.Models;

namespace garbeRex.Shared.HttpClient
{
    public interface IAuthorizationTokenProvider
    {
        Task<Token> GetToken();
        void InvalidateToken();
        void Reset();
    }
}
