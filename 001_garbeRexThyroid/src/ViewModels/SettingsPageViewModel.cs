/*
 * Lets the user switch the app language between Romanian and English and commit the choice.
 * Tapping a language changes the resource culture and the thread's UI culture at once, then
 * re-raises the label properties so the page redraws in that language. Going back restores the
 * culture stored when the page opened. Saving with a different culture fetches combo data in the
 * new language, replaces the stored combo data, persists the culture code and restarts navigation.
 */
using System.Threading;
using System.Threading.Tasks;

using garbeRex.Shared.Commands;
using garbeRex.Thyroid.Helpers;
using garbeRex.Thyroid.Repository;
using garbeRex.Thyroid.Services;
using garbeRex.Thyroid.Translations;

using TinyIoC;

namespace garbeRex.Thyroid.ViewModels
{
    public class SettingsPageViewModel : ViewModelBase
    {
        private readonly IApiService _apiService;
        private readonly IApplicationStore _applicationStore;
        private readonly IAlertDialogService _alertDialogService;
        private readonly IDatabaseRepository _databaseRepository;
        private readonly IConnectivityService _connectivityService;

        /// <summary>
        /// The culture code read from the application store when the page was built; DiscardChanges
        /// restores it and SaveAsync compares against it.
        /// </summary>
        private readonly string _initialCultureCode;

        private bool _isBusy;
        private string _selectedCultureCode;
        private TapCommand _setRomanianLanguageCommand;
        private TapCommand _setEnglishLanguageCommand;
        private AsyncTapCommand _saveCommand;

        public SettingsPageViewModel()
        {
            _apiService = TinyIoCContainer.Current.Resolve<IApiService>();
            _applicationStore = TinyIoCContainer.Current.Resolve<IApplicationStore>();
            _alertDialogService = TinyIoCContainer.Current.Resolve<IAlertDialogService>();
            _databaseRepository = TinyIoCContainer.Current.Resolve<IDatabaseRepository>();
            _connectivityService = TinyIoCContainer.Current.Resolve<IConnectivityService>();

            // Both start as the stored code, so an immediate save counts as no change.
            _initialCultureCode = SelectedCultureCode = _applicationStore.GetCultureCode();
        }

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                RaisePropertyChanged();
            }
        }

        public string SelectedCultureCode
        {
            get
            {
                return _selectedCultureCode;
            }
            set
            {
                _selectedCultureCode = value;
                RaisePropertyChanged();
            }
        }

        public string Romanian
        {
            get
            {
                return TextResource.Romanian;
            }
        }

        public string English
        {
            get
            {
                return TextResource.English;
            }
        }

        public string Language
        {
            get
            {
                return TextResource.Language;
            }
        }

        public string PageTitle
        {
            get
            {
                return TextResource.SettingsPage_Title;
            }
        }

        public string Save
        {
            get
            {
                return TextResource.Save;
            }
        }

        /// <summary>
        /// The label properties read TextResource on each get, so raising PropertyChanged for them
        /// makes bound views fetch the text in the new culture.
        /// </summary>
        private void RaiseProopertyChanged()
        {
            RaisePropertyChanged(nameof(Romanian));
            RaisePropertyChanged(nameof(English));
            RaisePropertyChanged(nameof(PageTitle));
            RaisePropertyChanged(nameof(Language));
            RaisePropertyChanged(nameof(Save));
        }

        protected override Task GoBackAsync()
        {
            // Without this reset, a language tried but not saved would stay active after leaving
            // the page.
            DiscardChanges();
            return base.GoBackAsync();
        }

        private void DiscardChanges()
        {
            TextResource.Culture = new System.Globalization.CultureInfo(_initialCultureCode);
            Thread.CurrentThread.CurrentUICulture = TextResource.Culture;
        }

        public TapCommand SetRomanianLanguageCommand
        {
            get
            {
                return _setRomanianLanguageCommand ?? (_setRomanianLanguageCommand = new TapCommand(() =>
                {
                    SetLanguage("ro-RO");
                }));
            }
        }

        public TapCommand SetEnglishLanguageCommand
        {
            get
            {
                return _setEnglishLanguageCommand ?? (_setEnglishLanguageCommand = new TapCommand(() =>
                {
                    SetLanguage("en-US");
                }));
            }
        }

        private void SetLanguage(string cultureCode)
        {
            SelectedCultureCode = cultureCode;
            // The culture takes effect right away as a preview and is persisted only by SaveAsync;
            // tapping Romanian then Back returns the UI to the initial code.
            TextResource.Culture = new System.Globalization.CultureInfo(_selectedCultureCode);
            Thread.CurrentThread.CurrentUICulture = TextResource.Culture;
            RaiseProopertyChanged();
        }

        public AsyncTapCommand SaveCommand
        {
            get
            {
                return _saveCommand ?? (_saveCommand = new AsyncTapCommand(SaveAsync));
            }
        }

        private async Task SaveAsync()
        {
            // With no change, such as when the user switched back to the starting language, this
            // just returns to the root page without any network call.
            if (_initialCultureCode == _selectedCultureCode)
            {
                await NavigationService.PopToRootPageAsync();
                return;
            }

            if (!_connectivityService.IsConnected)
            {
                await _alertDialogService.DisplayAlertAsync(TextResource.Warning, TextResource.MessageNoInternetConnectionCultureCodeChage, TextResource.Close);
                return;
            }

            IsBusy = true;

            // IsBusy stays true during the request; on failure it is cleared and the user stays on
            // the page with the previewed culture still active.
            var response = await _apiService.GetComboDataAsync(_selectedCultureCode);
            if (!response.IsSuccess)
            {
                IsBusy = false;
                await _alertDialogService.DisplayAlertAsync(TextResource.Warning, TextResource.ErrorMessage, TextResource.Close);
                return;
            }
            ComboDataFormatter.ToTitleCase(response.SuccessValue);

            // Old combo data is deleted before the new set is saved, and the culture code is
            // stored only after both steps.
            await _databaseRepository.DeleteComboDataAsync();
            await _databaseRepository.SaveComboDataAsync(response.SuccessValue);

            await _applicationStore.StoreCultureCodeAsync(_selectedCultureCode);

            // Success ends by re-initializing navigation rather than popping, and IsBusy is left
            // set on this path.
            NavigationService.InitializeNavigation();
        }
    }
}
