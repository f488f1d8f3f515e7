/*
 * Opens the system share sheet for the file at the given path, under the given title, through
 * Xamarin.Essentials Share.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace garbeRex.Thyroid.Services
{
    public class ShareService : IShareService
    {
        public async Task ShareFileAsync(string title, string filePath)
        {
            await Share.RequestAsync(new ShareFileRequest(title, new ShareFile(filePath)));
        }
    }
}
