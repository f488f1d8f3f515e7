// Stand-in for Plugin.Media's photo gallery on the stand-in phone: the picked photo is the file
// named by GARBEREX_GALLERY_FILE; with none set, the pick returns null as a cancelled picker does.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public class PickMediaOptions
    {
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream()
        {
            return File.OpenRead(Path);
        }

        public void Dispose()
        {
        }
    }

    public interface IMedia
    {
        bool IsPickPhotoSupported { get; }

        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static bool IsSupported => true;

        public static IMedia Current { get; } = new Gallery();

        private class Gallery : IMedia
        {
            public bool IsPickPhotoSupported => true;

            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
            {
                var path = Environment.GetEnvironmentVariable("GARBEREX_GALLERY_FILE");
                return Task.FromResult(string.IsNullOrEmpty(path) ? null : new MediaFile(path));
            }
        }
    }
}
