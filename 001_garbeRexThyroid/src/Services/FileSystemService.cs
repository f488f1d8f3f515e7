/*
 * Reads, writes and deletes files by name inside the app's private data directory. Delete and Save
 * catch every exception, log it, and report failure through their return value (false or null).
 * Read returns null only when the file is missing and lets I/O exceptions reach the caller.
 */
using System;
using System.IO;
using Xamarin.Essentials;

namespace garbeRex.Thyroid.Services
{
    public class FileSystemService : IFileSystemService
    {
        private readonly ILoggingService _loggingService;

        public FileSystemService(ILoggingService loggingService)
        {
            _loggingService = loggingService;
        }

        public bool Delete(string fileName)
        {
            try
            {
                string path = Path.Combine(FileSystem.AppDataDirectory, fileName);

                // A missing file counts as success, so deleting the same name twice returns true
                // both times.
                if (File.Exists(path))
                {
                    File.Delete(path);
                }

                return true;
            }
            catch (Exception ex)
            {
                _loggingService.LogException(ex);
                return false;
            }
        }

        public string GetAppDataDirectory()
        {
            return FileSystem.AppDataDirectory;
        }

        public byte[] Read(string fileName)
        {
            string path = Path.Combine(FileSystem.AppDataDirectory, fileName);

            if (!File.Exists(path))
            {
                return null;
            }

            return File.ReadAllBytes(path);
        }

        public string Save(string fileName, Stream stream)
        {
            try
            {
                string path = Path.Combine(FileSystem.AppDataDirectory, fileName);

                // FileMode.Create truncates an existing file of the same name, so saving replaces
                // it.
                using (var fileStream = File.Open(path, FileMode.Create))
                {
                    // The source is rewound so a stream that was just written is copied from its
                    // start; a stream that cannot seek throws here, and the catch turns that into
                    // a null result.
                    stream.Position = 0;
                    stream.CopyTo(fileStream);
                    fileStream.Flush();
                }

                // Returns the bare file name, the form Read and Delete take as their argument.
                return Path.GetFileName(path);
            }
            catch (Exception ex)
            {
                _loggingService.LogException(ex);
                return null;
            }
        }
    }
}
