/*
 * Checks and requests photo permission, each returning a bool asynchronously.
 */
using System.Threading.Tasks;

namespace garbeRex.Thyroid.Services
{
    public interface IPermissionsService
    {
        Task<bool> CheckIsPhotosPermissionGrantedAsync();
        Task<bool> RequestPhotosPermissionAsync();
    }
}
