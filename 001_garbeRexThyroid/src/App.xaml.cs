/*
 * Starts the Xamarin.Forms app. The constructor loads the XAML resources, fills TinyIoC's shared
 * container with interface-to-service mappings, and only then makes InitializationPage the main
 * page. Because the page is created last, anything it resolves from the container at creation is
 * already registered. The sleep and resume hooks do nothing.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using garbeRex.Thyroid.Services;
using TinyIoC;
using garbeRex.Thyroid.Services.Authentication;
using garbeRex.Thyroid.Repository;
using garbeRex.Thyroid.Views;

// Compiles every XAML file, so a missing type or binding is a build error.
[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
// The font families App.xaml's styles name, embedded from Assets: Open Sans (Debian's
// fonts-open-sans) and Font Awesome 5 Free (npm's @fortawesome/fontawesome-free 5.15.4), whose
// solid font has the add and menu icons, the regular one the arrows and close.
[assembly: ExportFont("OpenSans-Bold.ttf", Alias = "OpenSansBold")]
[assembly: ExportFont("OpenSans-Light.ttf", Alias = "OpenSansLight")]
[assembly: ExportFont("fa-solid-900.ttf", Alias = "AwesomeSolid")]
[assembly: ExportFont("fa-regular-400.ttf", Alias = "AwesomeRegular")]

namespace garbeRex.Thyroid
{
	public partial class App : Application
	{
		public App()
		{
			InitializeComponent();

            RegisterDependencies();

			Application.Current.MainPage = new InitializationPage();
		}

        protected override void OnSleep()
		{
		}

		protected override void OnResume()
		{
		}

        void RegisterDependencies()
        {
            // TinyIoCContainer.Current is a static, process-wide container, so these mappings
            // serve every resolve call made through it anywhere in the app.
            var tinyContainer = TinyIoCContainer.Current;
            tinyContainer.Register<ISyncfusionRegistrationService, SyncfusionRegistrationService>();
            // A singleton registration gives every resolver the same instance, so the store and
            // the other singletons keep one shared state for the app's lifetime.
            tinyContainer.Register<IApplicationStore, ApplicationStore>().AsSingleton();
            tinyContainer.Register<IConnectivityService, ConnectivityService>().AsSingleton();
            tinyContainer.Register<INavigationService, NavigationService>().AsSingleton();
            // Marked multi-instance, so each resolve builds a new authentication service instead
            // of sharing one.
            tinyContainer.Register<IAuthenticationService, AuthenticationService>().AsMultiInstance();
            tinyContainer.Register<ILoggingService, AppCenterLoggingService>().AsSingleton();
            tinyContainer.Register<IAlertDialogService, AlertDialogService>().AsSingleton();
            tinyContainer.Register<IFileSystemService, FileSystemService>().AsSingleton();
            tinyContainer.Register<IDatabaseRepository, DatabaseRepository>().AsSingleton();
            tinyContainer.Register<IApiService, ApiServiceV2>().AsSingleton();
            // These remaining mappings name no lifetime, so TinyIoC's default applies to them.
            tinyContainer.Register<IDeviceLanguageProvider, DeviceLanguageProvider>();
            tinyContainer.Register<IShareService, ShareService>();
            tinyContainer.Register<IPrintServiceWrapper, PrintServiceWrapper>();
            tinyContainer.Register<IPermissionsService, PermissionsService>();
            tinyContainer.Register<IPhoneDialerService, PhoneDialerService>();
            tinyContainer.Register<IFilePickerService, FilePickerService>();
            tinyContainer.Register<IDateTimeProvider, DateTimeProvider>();
        }
    }
}
