/*
 * Checks and requests the photo-library permission through Xamarin.Essentials. Both methods treat
 * every status except Denied, including Unknown and Restricted, as permitted.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace garbeRex.Thyroid.Services
{
    public class PermissionsService : IPermissionsService
    {
        public async Task<bool> CheckIsPhotosPermissionGrantedAsync()
        {
            return await Permissions.CheckStatusAsync<Permissions.Photos>() != PermissionStatus.Denied;
        }

        public async Task<bool> RequestPhotosPermissionAsync()
        {
            return await Permissions.RequestAsync<Permissions.Photos>() != PermissionStatus.Denied;
        }
    }
}
