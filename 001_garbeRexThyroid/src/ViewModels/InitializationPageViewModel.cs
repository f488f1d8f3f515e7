/*
 * Runs the app's start-up sequence and then hands control to normal navigation. It sets the UI
 * culture and recreates the local database when the stored app version differs from the current
 * one. It then makes sure the choice lists exist, downloading them and waiting for a connection if
 * needed, and records the current version. Only after all that does it initialize navigation. The
 * steps share state only through the application store, the database and services resolved from
 * the container.
 */
using garbeRex.Thyroid.Repository;
using garbeRex.Thyroid.Repository.Models.ComboData;
using garbeRex.Thyroid.Services;
using garbeRex.Thyroid.Services.Authentication;
using garbeRex.Thyroid.Translations;
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using TinyIoC;

namespace garbeRex.Thyroid.ViewModels
{
    public class InitializationPageViewModel : ViewModelBase
    {
        const string SHORT_RO_CULTURE_CODE = "ro";
        const string SHORT_EN_CULTURE_CODE = "en";
        const string RO_CULTURE_CODE = "ro-RO";
        const string EN_CULTURE_CODE = "en-US";   

        private TaskCompletionSource<bool> _connectivityTcs;

        internal override async Task InitializeAsync()
        {
            await Task.Delay(100);

            RegisterSyncfusionLicense();
            // Order matters. The culture is stored before the lists are fetched, because the
            // download requests that culture. The database is recreated before the list check, so
            // a new database gets its lists. The version is stored last, after
            // InitializeDatabaseAsync has compared it.
            await InitializeLanguageAsync();
            await InitializeDatabaseAsync();
            await EnsureComboDataExistsAsync();
            await StoreCurrentAppVersionAsync();
            NavigationService.InitializeNavigation();
        }

        private void RegisterSyncfusionLicense()
        {
            ISyncfusionRegistrationService syncfusionRegistrationService = TinyIoCContainer.Current.Resolve<ISyncfusionRegistrationService>();
            syncfusionRegistrationService.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
        }

        private async ValueTask InitializeLanguageAsync()
        {
            IApplicationStore applicationStore = TinyIoCContainer.Current.Resolve<IApplicationStore>();
            string cultureCode = applicationStore.GetCultureCode();
            // A stored code wins; the device language is read and saved only when no code is
            // stored yet.
            if (cultureCode == null)
            {            
                cultureCode = GetCultureCode();
                await applicationStore.StoreCultureCodeAsync(cultureCode);
            }            
            TextResource.Culture = new CultureInfo(cultureCode);
            Thread.CurrentThread.CurrentUICulture = TextResource.Culture;
        }

        private string GetCultureCode()
        {
            string cultureCode = TinyIoCContainer.Current.Resolve<IDeviceLanguageProvider>().GetTwoLetterCultureCode();
            // The device language provider is removed from the container after this one use.
            TinyIoCContainer.Current.Unregister<IDeviceLanguageProvider>();

            // Only Romanian and English are mapped: "ro" becomes "ro-RO" and "en" becomes "en-US".
            // Any other code, or null, falls back to "en-US".
            if (cultureCode is SHORT_RO_CULTURE_CODE || cultureCode is SHORT_EN_CULTURE_CODE)
            {
                return cultureCode is SHORT_RO_CULTURE_CODE ? RO_CULTURE_CODE : EN_CULTURE_CODE;                            
            }
            return EN_CULTURE_CODE;
        }

        private async ValueTask InitializeDatabaseAsync()
        {
            IApplicationStore applicationStore = TinyIoCContainer.Current.Resolve<IApplicationStore>();
            string appVersion = applicationStore.GetAppVersion();

            string currentAppVersion = Configs.AppConfig.APP_VERSION;

            // A mismatch also covers the first launch, when no version is stored yet. In that case
            // the existing database file is deleted and a new one is created, discarding its data.
            if (appVersion != currentAppVersion)
            {
                IDatabaseRepository databaseRepository = TinyIoCContainer.Current.Resolve<IDatabaseRepository>();

                string path = databaseRepository.GetDatabasePath();

                IFileSystemService fileSystemService = TinyIoCContainer.Current.Resolve<IFileSystemService>();
                fileSystemService.Delete(path);

                await databaseRepository.CreateDatabaseAsync();
            }
        }

        private async Task EnsureComboDataExistsAsync()
        {
            IDatabaseRepository databaseRepository = TinyIoCContainer.Current.Resolve<IDatabaseRepository>();
            if (await databaseRepository.ExistsComboDataAsync())
            {
                return;
            }

            IConnectivityService connectivityService = TinyIoCContainer.Current.Resolve<IConnectivityService>();

            // Without a connection, the user is told, and start-up waits until the
            // ConnectivityChanged handler completes the task source on a connected event; there is
            // no timeout.
            if (!connectivityService.IsConnected)
            {
                connectivityService.ConnectivityChanged += ConnectivityService_ConnectivityChanged;
                _connectivityTcs = new TaskCompletionSource<bool>();
                await TinyIoCContainer.Current.Resolve<IAlertDialogService>().DisplayAlertAsync(TextResource.Warning, TextResource.MessageNoInternetConnection + Environment.NewLine + TextResource.MessageComboDataRequired, TextResource.Close);
                await _connectivityTcs.Task;
            }

            IApplicationStore applicationStore = TinyIoCContainer.Current.Resolve<IApplicationStore>();
            string cultureCode = applicationStore.GetCultureCode();

            IApiService apiService = TinyIoCContainer.Current.Resolve<IApiService>();
            ApiResponse<ComboData> apiResponse = await apiService.GetComboDataAsync(cultureCode);

            if (!apiResponse.IsSuccess)
            {
                // A failed download is reported and the method returns, so start-up continues
                // without saving any lists.
                await TinyIoCContainer.Current.Resolve<IAlertDialogService>().DisplayAlertAsync(TextResource.Warning, TextResource.MessageComboDataSyncFailed, TextResource.Close);
                return;
            }

            ComboData comboData = apiResponse.SuccessValue;
            Helpers.ComboDataFormatter.ToTitleCase(comboData);

            try
            {
                await databaseRepository.SaveComboDataAsync(comboData);
            }
            catch (SQLite.SQLiteException exception)
            {
                // Only SQLite errors are caught here; they are logged and reported, and start-up
                // continues.
                TinyIoCContainer.Current.Resolve<ILoggingService>().LogException(exception);
                await TinyIoCContainer.Current.Resolve<IAlertDialogService>().DisplayAlertAsync(TextResource.Warning, TextResource.MessageComboDataDatabaseInsertFailed, TextResource.Close);
            }
        }

        private void ConnectivityService_ConnectivityChanged(object sender, ConnectiviChangedEventArgs e)
        {
            if (e.IsConnected && _connectivityTcs != null)
            {
                // TrySetResult lets later connected events pass without throwing once the task is
                // complete. Events that arrive before the source is created are ignored by the
                // null check.
                _connectivityTcs.TrySetResult(true);
            }
        }

        private async ValueTask StoreCurrentAppVersionAsync()
        {
            IApplicationStore applicationStore = TinyIoCContainer.Current.Resolve<IApplicationStore>();
            string appVersion = applicationStore.GetAppVersion();

            string currentAppVersion = Configs.AppConfig.APP_VERSION;

            if (appVersion != currentAppVersion)
            {
                await applicationStore.StoreAppVersionAsync(currentAppVersion);
            }
        }

        internal override void Dispose()
        {
            // Unsubscribing is harmless when the handler was never attached, as happens when the
            // lists already existed or the device was online.
            TinyIoCContainer.Current.Resolve<IConnectivityService>().ConnectivityChanged -= ConnectivityService_ConnectivityChanged;
        }
    }
}
