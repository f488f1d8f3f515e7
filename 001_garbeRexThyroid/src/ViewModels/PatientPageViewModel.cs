/*
 * Backs a form for creating or editing one patient record. Navigation can hand over an existing
 * Patient under the "patient" key, and InitializeAsync then copies its fields into bindable
 * properties. With no patient, InitializeAsync only sets a default birth date. Each setter raises
 * PropertyChanged so the bound view updates, and the two sex flags also re-check whether saving is
 * allowed. SaveAsync copies the properties back onto the held Patient (creating one when there was
 * none), writes it through the repository, returns to the previous page and has that page reload.
 */
using System;
using System.Threading.Tasks;

using garbeRex.Shared.Commands;
using garbeRex.Thyroid.Models;
using garbeRex.Thyroid.Repository;
using garbeRex.Thyroid.Repository.Models;
using garbeRex.Thyroid.Services;
using garbeRex.Thyroid.Translations;
using SQLite;
using TinyIoC;

namespace garbeRex.Thyroid.ViewModels
{
    public class PatientPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Null while creating a new patient; set by InitializeAsync(parameters) when editing, and
        /// by SaveAsync on the first save of a new one.
        /// </summary>
        private Patient _patient;
        private readonly IAlertDialogService _alertDialogService;
        private readonly IDatabaseRepository _databaseRepository;
        private readonly ILoggingService _loggingService;
        private readonly IDateTimeProvider _dateTimeProvider;

        private string _firstName;
        private string _lastName;
        private bool _isWoman;
        private bool _isMan;
        private DateTime _birthDate;
        private string _phoneNumber;
        private string _email;
        private string _street;
        private string _city;
        private string _state;
        private string _postalCode;
        private string _ocupation;
        private AsyncTapCommand _saveCommand;

        public PatientPageViewModel()
        {
            _alertDialogService = TinyIoCContainer.Current.Resolve<IAlertDialogService>();
            _databaseRepository = TinyIoCContainer.Current.Resolve<IDatabaseRepository>();
            _loggingService = TinyIoCContainer.Current.Resolve<ILoggingService>();
            _dateTimeProvider = TinyIoCContainer.Current.Resolve<IDateTimeProvider>();
        }

        public string FirstName
        {
            get
            {
                return _firstName;
            }
            set
            {
                _firstName = value;
                RaisePropertyChanged();
            }
        }

        public string LastName
        {
            get
            {
                return _lastName;
            }
            set
            {
                _lastName = value;
                RaisePropertyChanged();
            }
        }

        public bool IsWoman
        {
            get
            {
                return _isWoman;
            }
            set
            {
                _isWoman = value;
                RaisePropertyChanged();
                // Reading SaveCommand here creates the command if it does not exist yet, and the
                // re-check lets the save button enable as soon as a sex is chosen.
                SaveCommand.ChangeCanExecute();
            }
        }

        public bool IsMan
        {
            get
            {
                return _isMan;
            }
            set
            {
                _isMan = value;
                RaisePropertyChanged();
                SaveCommand.ChangeCanExecute();
            }
        }

        public DateTime BirthDate
        {
            get
            {
                return _birthDate;
            }
            set
            {
                _birthDate = value;
                RaisePropertyChanged();
            }
        }

        public string PhoneNumber
        {
            get
            {
                return _phoneNumber;
            }
            set
            {
                _phoneNumber = value;
                RaisePropertyChanged();
            }
        }

        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
                RaisePropertyChanged();
            }
        }

        public string Street
        {
            get
            {
                return _street;
            }
            set
            {
                _street = value;
                RaisePropertyChanged();
            }
        }

        public string City
        {
            get
            {
                return _city;
            }
            set
            {
                _city = value;
                RaisePropertyChanged();
            }
        }

        public string State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
                RaisePropertyChanged();
            }
        }

        public string PostalCode
        {
            get
            {
                return _postalCode;
            }
            set
            {
                _postalCode = value;
                RaisePropertyChanged();
            }
        }

        public string Ocupation
        {
            get
            {
                return _ocupation;
            }
            set
            {
                _ocupation = value;
                RaisePropertyChanged();
            }
        }

        internal override async Task InitializeAsync(NavigationParameters parameters)
        {
            // The cast throws if the "patient" entry holds something other than a Patient; a null
            // entry leaves the form in new-patient mode.
            _patient = (Patient)parameters["patient"];
            await InitializeAsync();
        }

        internal override Task InitializeAsync()
        {
            if (_patient == null)
            {
                // For a new patient the birth date defaults to 1 January of the year twenty years
                // before now: a current year of Y gives 1 January of Y-20. The other fields stay
                // empty.
                DateTime twentyYearsAgo = _dateTimeProvider.Now.AddYears(-20);
                BirthDate = new DateTime(twentyYearsAgo.Year, 1, 1);

                return Task.CompletedTask;
            }

            FirstName = _patient.FirstName;
            LastName = _patient.LastName;
            // Sex 0 selects man and 1 selects woman; any other stored value leaves both false,
            // which keeps CanSave false until the user picks one.
            IsMan = _patient.Sex == 0;
            IsWoman = _patient.Sex == 1;
            BirthDate = _patient.BirthDate;
            PhoneNumber = _patient.PhoneNumber;
            Email = _patient.Email;
            Street = _patient.Street;
            City = _patient.City;
            State = _patient.State;
            // A postal code of zero or below is shown as an empty field rather than "0", matching
            // SaveAsync, which stores 0 for a blank or unparsable entry.
            PostalCode = _patient.PostalCode > 0 ? _patient.PostalCode.ToString() : null;
            Ocupation = _patient.Ocupation;

            return Task.CompletedTask;
        }

        public AsyncTapCommand SaveCommand
        {
            get
            {
                return _saveCommand ?? (_saveCommand = new AsyncTapCommand(async () => await SaveAsync(), CanSave));
            }
        }

        private bool CanSave()
        {
            // Saving needs only a sex choice; names and every other field may be empty or null.
            return IsMan || IsWoman;
        }

        private async Task SaveAsync()
        {
            try
            {
                if (_patient == null)
                {
                    _patient = new Patient();
                }
                _patient.FirstName = FirstName;
                _patient.LastName = LastName;
                // Only IsMan is tested, so with CanSave requiring one flag to be set, a false
                // IsMan means woman and is stored as 1.
                _patient.Sex = IsMan ? 0 : 1;
                _patient.BirthDate = BirthDate;
                _patient.PhoneNumber = PhoneNumber;
                _patient.Email = Email;
                _patient.Street = Street;
                _patient.City = City;
                _patient.State = State;
                // int.TryParse leaves postalCode at 0 when the text is null, empty or not a whole
                // number, so "12a" is saved as 0.
                _ = int.TryParse(PostalCode, out int postalCode);
                _patient.PostalCode = postalCode;
                _patient.Ocupation = Ocupation;

                // A positive Id marks a record already in the database, which gets updated;
                // otherwise the patient is inserted as new.
                if (_patient.Id > 0)
                {
                    await _databaseRepository.UpdatePatientAsync(_patient);
                }
                else
                {
                    await _databaseRepository.SavePatientAsync(_patient);
                }

                // The previous page's view model is taken before PopAsync changes the navigation
                // stack, and its InitializeAsync then reloads the list so the saved changes
                // appear.
                var patientsPageViewModel = NavigationService.PreviousPageViewModel;
                await NavigationService.PopAsync();
                patientsPageViewModel.InitializeAsync();
            }
            catch (SQLiteException ex)
            {
                // Only SQLite failures are caught here: they are logged, an alert is shown and the
                // user stays on the form; other exceptions propagate to the command.
                _loggingService.LogException(ex);
                await _alertDialogService.DisplayAlertAsync(string.Empty, TextResource.MessageSaveFail, TextResource.Close);
            }
        }
    }
}
