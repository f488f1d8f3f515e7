// Stand-in for Xamarin.Essentials on the stand-in phone: the device's file system, network state,
// main thread, share sheet, dialer and permissions, with only the members the app calls.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        internal static SynchronizationContext MainContext { get; private set; }

        /// <summary>
        /// The phone hands over its main loop, as a platform head initialises Essentials.
        /// </summary>
        public static void Init(SynchronizationContext mainContext)
        {
            MainContext = mainContext;
        }
    }

    public static class FileSystem
    {
        /// <summary>
        /// The folder named by GARBEREX_DATA_DIR, else garbeRex.Thyroid under the user's data folder.
        /// </summary>
        public static string AppDataDirectory
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("GARBEREX_DATA_DIR");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "garbeRex.Thyroid");
                }
                // Essentials gives the platform's private app folder; this stub reads an
                // environment variable and creates the folder on every read.
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    public enum NetworkAccess { None, Internet }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access)
        {
            NetworkAccess = access;
        }

        public NetworkAccess NetworkAccess { get; }
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; private set; } = NetworkAccess.Internet;

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        /// <summary>
        /// The phone's network switch.
        /// </summary>
        public static void SetNetworkAccess(NetworkAccess access)
        {
            NetworkAccess = access;
            ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(access));
        }
    }

    public static class MainThread
    {
        /// <summary>
        /// With no context handed over through Platform.Init, this stub counts every thread as the
        /// main thread.
        /// </summary>
        public static bool IsMainThread => Platform.MainContext == null || SynchronizationContext.Current == Platform.MainContext;

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask)
        {
            return InvokeOnMainThreadAsync(async () =>
            {
                await funcTask();
                return true;
            });
        }

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask)
        {
            if (IsMainThread)
            {
                return funcTask();
            }
            var tcs = new TaskCompletionSource<T>();
            Platform.MainContext.Post(async _ =>
            {
                try
                {
                    tcs.SetResult(await funcTask());
                }
                catch (Exception exception)
                {
                    tcs.SetException(exception);
                }
            }, null);
            return tcs.Task;
        }
    }

    public class ShareFile
    {
        public ShareFile(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }

    public class ShareFileRequest
    {
        public ShareFileRequest(string title, ShareFile file)
        {
            Title = title;
            File = file;
        }

        public string Title { get; }

        public ShareFile File { get; }
    }

    public static class Share
    {
        /// <summary>
        /// The device's share sheet: the file goes to the outbox folder of the app's data folder.
        /// </summary>
        public static Task RequestAsync(ShareFileRequest request)
        {
            var outbox = Path.Combine(FileSystem.AppDataDirectory, "outbox");
            Directory.CreateDirectory(outbox);
            var target = Path.Combine(outbox, Path.GetFileName(request.File.FullPath));
            // No share sheet opens here: the file is copied, overwriting any file of the same
            // name, and the task is already complete.
            File.Copy(request.File.FullPath, target, true);
            Console.WriteLine($"[share] {request.Title}: {target}");
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            // This stub only writes to the console, where Essentials opens the device's dialer.
            Console.WriteLine($"[dialer] calling {number}");
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message)
        {
        }
    }

    public enum PermissionStatus { Denied, Granted }

    public static class Permissions
    {
        public abstract class BasePermission
        {
            public abstract PermissionStatus Status { get; }
        }

        /// <summary>
        /// The phone's gallery access is granted.
        /// </summary>
        public class Photos : BasePermission
        {
            /// <summary>
            /// Always granted, and RequestAsync never prompts, unlike Essentials, which asks the
            /// user.
            /// </summary>
            public override PermissionStatus Status => PermissionStatus.Granted;
        }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
        {
            return Task.FromResult(new TPermission().Status);
        }

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
        {
            return Task.FromResult(new TPermission().Status);
        }
    }
}
