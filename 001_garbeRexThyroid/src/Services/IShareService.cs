/*
 * Contract to share one file, given by its path, under the given title.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace garbeRex.Thyroid.Services
{
    public interface IShareService
    {
        Task ShareFileAsync(string title, string filePath);
    }
}
