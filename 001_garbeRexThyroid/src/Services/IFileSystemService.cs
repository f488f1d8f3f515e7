/*
 * Contract for named files: the data directory path, saving from a stream with a string result,
 * reading as bytes, and deleting with a bool result.
 */
using System.IO;
using Xamarin.Essentials;

namespace garbeRex.Thyroid.Services
{
    public interface IFileSystemService
    {
        string GetAppDataDirectory();
        string Save(string fileName, Stream stream);                
        byte[] Read(string fileName);
        bool Delete(string fileName);
    }
}
