/*
 * Final scoring step for an Echography built by the earlier pages. InitializeAsync stamps the
 * echography with the app's culture code. If the device is online and an authorization token
 * exists, it sends the echography to the API and shows the five returned score strings; otherwise
 * it shows a warning and leaves them empty. NextCommand copies the scores onto the echography,
 * clears PdfName, and updates or inserts it in the local database depending on its Id. Only after
 * a successful save does it push EchoExtraInfoPage.
 */
using SQLite;
using System.Threading.Tasks;
using garbeRex.Thyroid.Models;
using garbeRex.Thyroid.Repository;
using garbeRex.Thyroid.Repository.Models;
using garbeRex.Thyroid.Services;
using garbeRex.Thyroid.Translations;
using garbeRex.Thyroid.Views;
using garbeRex.Shared.Commands;

namespace garbeRex.Thyroid.ViewModels
{
    public class EchoScorePageViewModel : ViewModelBase
    {
        private readonly IApiService _apiservice;
        private readonly ILoggingService _loggingService;
        private readonly IApplicationStore _applicationStore;
        private readonly IAlertDialogService _alertDialogService;
        private readonly IConnectivityService _connectivityService;
        private readonly IDatabaseRepository _databaseRepository;

        /// <summary>
        /// Shared by InitializeAsync and SaveAndNavigateToNextPageAsync, and visible to other code
        /// in the same assembly.
        /// </summary>
        internal Echography _echography;
        private string _tirads;
        private string _diffuseDisease;
        private string _iacob;
        private string _euTirads;
        private string _acrTirads;
        private bool _inProgress;

        private AsyncTapCommand _nextCommand;

        public EchoScorePageViewModel()
        {
            _apiservice = TinyIoC.TinyIoCContainer.Current
                .Resolve<IApiService>();
            _loggingService = TinyIoC.TinyIoCContainer.Current
                .Resolve<ILoggingService>();
            _applicationStore = TinyIoC.TinyIoCContainer.Current
                .Resolve<IApplicationStore>();
            _alertDialogService = TinyIoC.TinyIoCContainer.Current
                .Resolve<IAlertDialogService>();
            _connectivityService = TinyIoC.TinyIoCContainer.Current
                .Resolve<IConnectivityService>();
            _databaseRepository = TinyIoC.TinyIoCContainer.Current
                .Resolve<IDatabaseRepository>();
        }

        public string Tirads
        {
            get => _tirads;
            set
            {
                _tirads = value;
                this.RaisePropertyChanged("Tirads");
            }
        }

        public string DiffuseDisease
        {
            get => _diffuseDisease;
            set
            {
                _diffuseDisease = value;
                this.RaisePropertyChanged("DiffuseDisease");
            }
        }

        public string Iacob
        {
            get => _iacob;
            set
            {
                _iacob = value;
                this.RaisePropertyChanged("Iacob");
            }
        }

        public string EuTirads
        {
            get => _euTirads;
            set
            {
                _euTirads = value;
                this.RaisePropertyChanged("EuTirads");
            }
        }

        public string AcrTirads
        {
            get => _acrTirads;
            set
            {
                _acrTirads = value;
                this.RaisePropertyChanged("AcrTirads");
            }
        }

        /// <summary>
        /// Set to true only while the API request is awaited.
        /// </summary>
        public bool InProgress
        {
            get => _inProgress;
            set
            {
                _inProgress = value;
                this.RaisePropertyChanged("InProgress");
            }
        }

        internal override async Task InitializeAsync(NavigationParameters parameters)
        {
            _echography = (Echography)parameters["echography"];

            // Set before the connectivity and token checks, so the culture is also on the record
            // when scoring is skipped and the user saves anyway.
            _echography.CurrentCulture= _applicationStore.GetCultureCode();

            // With no connection, the scores stay null, and NextCommand still saves the echography
            // with empty scores.
            if (!_connectivityService.IsConnected)
            {
                await _alertDialogService.DisplayAlertAsync(
                    TextResource.Warning, TextResource.MessageNoInternetConnection, TextResource.Close);
                return;
            }

            var token = _applicationStore.GetAuthorizationToken();

            // A null token shows an authentication warning and skips the request. Any non-null
            // string is sent as is.
            if(token == null)
            {
                await _alertDialogService.DisplayAlertAsync(
                    TextResource.Warning, TextResource.MessageEchoScoreAuthentication, TextResource.Close);
                return;
            }

            InProgress = true;

            var apiResponse = await _apiservice.GetEchographyResultAsync(_echography, token);

            InProgress = false;

            // Only a successful response fills the score properties. A failed response keeps the
            // earlier values and shows an alert.
            if (apiResponse.IsSuccess)
            {
                Tirads = apiResponse.SuccessValue.Tirads;
                DiffuseDisease = apiResponse.SuccessValue.DiffuseDisease;
                Iacob = apiResponse.SuccessValue.Iacob;
                EuTirads = apiResponse.SuccessValue.EuTirads;
                AcrTirads = apiResponse.SuccessValue.AcrTirads;
            }
            else
            {
                await _alertDialogService.DisplayAlertAsync(
                    TextResource.Warning, TextResource.MessageGetEchographyScoreFailed, TextResource.Close);
            }
        }

        public AsyncTapCommand NextCommand =>
           this._nextCommand ??
           (this._nextCommand = new AsyncTapCommand(
                                    async () => { await this.SaveAndNavigateToNextPageAsync(); }, 1000));

        /// <summary>
        /// Writes whatever scores are currently shown, including null ones, onto the echography
        /// before saving.
        /// </summary>
        private async Task SaveAndNavigateToNextPageAsync()
        {
            try
            {
                _echography.Tirads = Tirads;
                _echography.DiffuseDisease = DiffuseDisease;
                _echography.Iacob = Iacob;
                _echography.AcrTirads = AcrTirads;
                _echography.EuTirads = EuTirads;
                // Every save clears any stored PdfName.
                _echography.PdfName = null;

                // A positive Id means the record already exists in the database, so it is updated.
                // Otherwise it is inserted as a new record.
                if (_echography.Id > 0)
                {
                    await this._databaseRepository.UpdateEchographyAsync(_echography);
                }
                else
                {
                    await this._databaseRepository.SaveEchographyAsync(_echography);
                }

                var navigationParameters = new NavigationParameters();
                navigationParameters.Add("echography", _echography);

                await NavigationService.PushAsync<EchoExtraInfoPage>(navigationParameters);
            }
            catch (SQLiteException e)
            {
                _loggingService.LogException(e);
                await _alertDialogService.DisplayAlertAsync(
                    "", TextResource.MessageSaveFail, TextResource.Close);
            }
        }
    }
}
