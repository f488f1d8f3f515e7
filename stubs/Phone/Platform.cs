// The stand-in phone's platform: what an Android head gives Xamarin.Forms (platform services,
// device info, the animation ticker, system resources, the Application.Properties store) and the
// device's printer (IPrintService, which on Android the head registers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using garbeRex.Thyroid.DependencyServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace StandInPhone
{
    /// <summary>Device.PlatformServices: Android, main thread = the loop's pumping thread.</summary>
    internal sealed class PhonePlatformServices : IPlatformServices
    {
        private readonly Func<MainLoop> _loop;
        private readonly PhoneTicker _ticker;

        /// <param name="loop">The running app's main loop (a new one for each app start).</param>
        public PhonePlatformServices(Func<MainLoop> loop, PhoneTicker ticker)
        {
            _loop = loop;
            _ticker = ticker;
        }

        public bool IsInvokeRequired => _loop() is MainLoop loop && !loop.IsMainThread;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action)
        {
            if (_loop() is MainLoop loop) loop.Post(_ => action(), null);
            else action();
        }

        public Ticker CreateTicker() => _ticker;

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => Hex(SHA256.HashData(Encoding.UTF8.GetBytes(input ?? "")));

        public string GetMD5Hash(string input) => Hex(MD5.HashData(Encoding.UTF8.GetBytes(input ?? "")));

        private static string Hex(byte[] bytes) => Convert.ToHexString(bytes).ToLowerInvariant();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) => Phone.Say($"[browser] opens {uri}");

        public void StartTimer(TimeSpan interval, Func<bool> callback) => _loop().StartTimer(interval, callback);

        public void QuitApplication() => Phone.Say("[phone] the app quits");

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Nothing is drawn; a plausible size keeps layout code going.
            var width = double.IsInfinity(widthConstraint) ? 100 : Math.Min(100, widthConstraint);
            var height = double.IsInfinity(heightConstraint) ? 40 : Math.Min(40, heightConstraint);
            return new SizeRequest(new Size(width, height));
        }
    }

    /// <summary>A 1080x1920 phone at 2.75 density (Device.Info).</summary>
    internal sealed class PhoneDeviceInfo : DeviceInfo
    {
        public PhoneDeviceInfo() => CurrentOrientation = DeviceOrientation.Portrait;

        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(1080 / 2.75, 1920 / 2.75);

        public override double ScalingFactor => 2.75;
    }

    /// <summary>
    /// The animation clock (Android's Choreographer): while enabled, the main loop calls Tick about
    /// every 16 ms with the real elapsed time, so TranslateTo and other animations end.
    /// </summary>
    internal sealed class PhoneTicker : Ticker
    {
        private volatile bool _active;

        public bool Active => _active;

        protected override void EnableTimer() => _active = true;

        protected override void DisableTimer() => _active = false;

        public void Tick() => SendSignals();

        /// <summary>Ends every running animation at once (a new app start).</summary>
        public void FinishAll() => SendFinish();
    }

    /// <summary>No system styles; Application's constructor needs the provider to exist.</summary>
    internal sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// Application.Properties, kept as Android keeps them (DataContractSerializer) in
    /// PropertyStore.forms in the data folder. Synchronous: the Properties getter blocks on it.
    /// </summary>
    internal sealed class PropertiesStore : IDeserializer
    {
        private const string FileName = "PropertyStore.forms";
        private static readonly object Gate = new object();

        private static string PathName => Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, FileName);

        private static DataContractSerializer Serializer => new DataContractSerializer(typeof(Dictionary<string, object>));

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> result = null;
            lock (Gate)
            {
                try
                {
                    if (File.Exists(PathName))
                    {
                        using var stream = File.OpenRead(PathName);
                        result = (IDictionary<string, object>)Serializer.ReadObject(stream);
                    }
                }
                catch (Exception exception)
                {
                    Phone.Say($"[phone] properties unreadable, starting empty: {exception.Message}");
                }
            }
            return Task.FromResult(result ?? new Dictionary<string, object>());
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            lock (Gate)
            {
                var copy = new Dictionary<string, object>(properties);
                var temp = PathName + ".tmp";
                using (var stream = File.Create(temp))
                {
                    Serializer.WriteObject(stream, copy);
                }
                File.Move(temp, PathName, true);
            }
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// The device's printer (the Android head's print service): the file goes to the "printed"
    /// folder of the app's data folder, and a line says so.
    /// </summary>
    public sealed class PhonePrintService : IPrintService
    {
        public void Print(string filePath)
        {
            var folder = Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "printed");
            Directory.CreateDirectory(folder);
            var target = Path.Combine(folder, Path.GetFileName(filePath));
            File.Copy(filePath, target, true);
            Phone.Say($"[printer] printed {Path.GetFileName(filePath)} -> {target}");
        }
    }
}
