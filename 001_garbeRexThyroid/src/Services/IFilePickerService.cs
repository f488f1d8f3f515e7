/*
 * Contract for photo picking: two bool support checks and an async pick that takes options and
 * returns a MediaFile.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.Threading.Tasks;

namespace garbeRex.Thyroid.Services
{
    public interface IFilePickerService
    {
        bool CheckIsSupported();
        bool CheckIsPickPhotoSupported();
        Task<MediaFile> PickPhotoAsync(PickMediaOptions pickMediaOptions);
    }
}
