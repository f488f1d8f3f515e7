/*
 * Passes calls through to the Media plugin's CrossMedia: it reports whether the plugin and photo
 * picking work on this device, and it opens the photo picker with the given options.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.Threading.Tasks;

namespace garbeRex.Thyroid.Services
{
    public class FilePickerService : IFilePickerService
    {
        public bool CheckIsPickPhotoSupported()
        {
            return CrossMedia.Current.IsPickPhotoSupported;
        }

        public bool CheckIsSupported()
        {
            return CrossMedia.IsSupported;
        }

        public async Task<MediaFile> PickPhotoAsync(PickMediaOptions pickMediaOptions)
        {
            return await CrossMedia.Current.PickPhotoAsync(pickMediaOptions);
        }
    }
}
