/*
 * Drives the patient list: it loads every patient from the repository into a cached full list and
 * exposes a filtered copy for display. Typing into Filter re-filters the cache in memory. Deleting
 * removes a patient from both the database and the cache and then re-filters, so only
 * InitializeAsync goes back to the database for the list. Commands open the echography list or the
 * patient form for adding or editing, or delete after confirmation, passing the chosen Patient
 * under the "patient" key. The add button's visibility follows whether any shown patient is
 * expanded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using garbeRex.Shared.Commands;
using garbeRex.Thyroid.Models;
using garbeRex.Thyroid.Repository;
using garbeRex.Thyroid.Repository.Models;
using garbeRex.Thyroid.Services;
using garbeRex.Thyroid.Translations;
using garbeRex.Thyroid.Views;
using TinyIoC;

namespace garbeRex.Thyroid.ViewModels
{
    public class PatientsPageViewModel : ViewModelBase
    {
        private readonly IAlertDialogService _alertDialogService;
        private readonly IDatabaseRepository _databaseRepository;
        /// <summary>
        /// Full set of patients from the last load. FilterPatients reads it, so InitializeAsync
        /// must load it before Filter is set or a delete runs.
        /// </summary>
        private List<Patient> _allPatients;
        private List<Patient> _patients;
        private string _filter;
        private bool _isVisibleAddButton;
        private AsyncTapCommand<Patient> _viewEchographiesCommand;
        private AsyncTapCommand _addCommand;
        private AsyncTapCommand<Patient> _deleteCommand;
        private AsyncTapCommand<Patient> _editCommand;

        public PatientsPageViewModel()
        {
            _alertDialogService = TinyIoCContainer.Current.Resolve<IAlertDialogService>();
            _databaseRepository = TinyIoCContainer.Current.Resolve<IDatabaseRepository>();
        }

        public List<Patient> Patients
        {
            get
            {
                return _patients;
            }
            set
            {
                _patients = value;
                RaisePropertyChanged();
            }
        }

        public string Filter
        {
            get
            {
                return _filter;
            }
            set
            {
                _filter = value;
                RaisePropertyChanged();
                // Every change of the search text re-filters at once, without a database call.
                FilterPatients();
            }
        }

        public bool IsVisibleAddButton
        {
            get
            {
                return _isVisibleAddButton;
            }
            set
            {
                _isVisibleAddButton = value;
                RaisePropertyChanged();
            }
        }

        internal override async Task InitializeAsync()
        {
            _allPatients = await _databaseRepository.GetPatientsAsync();
            // The reload after a save keeps the search box's filter.
            FilterPatients();
            ChangeAddButtonVisibility();
        }

        private void FilterPatients()
        {
            if (string.IsNullOrWhiteSpace(_filter))
            {
                // A blank or whitespace-only filter shows a copy of all patients; ToList gives a
                // new list instance each time, so removals from the cache never alter the shown
                // list directly.
                Patients = _allPatients.ToList();
                return;
            }

            // Matching is a case-insensitive substring search on first name, last name or phone
            // number, skipping null fields; for example, the filter "12" matches any phone number
            // containing 12.
            string upperFilter = _filter.ToUpperInvariant();
            Patients = _allPatients.Where(p =>
                (p.FirstName != null && p.FirstName.ToUpperInvariant().Contains(upperFilter)) ||
                (p.LastName != null && p.LastName.ToUpperInvariant().Contains(upperFilter)) ||
                (p.PhoneNumber != null && p.PhoneNumber.ToUpperInvariant().Contains(upperFilter))).ToList();
        }

        public void ChangeAddButtonVisibility()
        {
            // All returns true for an empty list, so with no patients shown the add button is
            // visible; one expanded patient hides it.
            IsVisibleAddButton = Patients.All(p => !p.IsExpanded);
        }

        public AsyncTapCommand<Patient> ViewEchographiesCommand
        {
            get
            {
                return _viewEchographiesCommand ?? (_viewEchographiesCommand = new
                    AsyncTapCommand<Patient>(async (param) => await ViewEchographiesAsync(param)));
            }
        }

        private async Task ViewEchographiesAsync(Patient patient)
        {
            var navParam = new NavigationParameters
            {
                { "patient", patient },
            };

            await NavigationService.PushAsync<EchographiesPage>(navParam);
        }

        public AsyncTapCommand AddCommand
        {
            get
            {
                return _addCommand ?? (_addCommand = new AsyncTapCommand(async () => await AddAsync()));
            }
        }

        private async Task AddAsync()
        {
            // No "patient" parameter is passed, which PatientPageViewModel treats as a new
            // patient.
            await NavigationService.PushAsync<PatientPage>();
        }

        public AsyncTapCommand<Patient> DeleteCommand
        {
            get
            {
                return _deleteCommand ?? (_deleteCommand = new
                                             AsyncTapCommand<Patient>(async (param) => await DeleteAsync(param)));
            }
        }

        private async Task DeleteAsync(Patient patient)
        {
            // The user must confirm; answering No leaves the database and the list untouched.
            bool result = await _alertDialogService.DisplayAlertAsync(
                TextResource.Warning,
                string.Format(TextResource.MessageConfirmDeletePatient, patient.FullName),
                TextResource.Yes,
                TextResource.No);
            if (!result)
            {
                return;
            }

            await _databaseRepository.DeletePatientAsync(patient.Id);
            _allPatients.Remove(patient);
            // The remaining list is shown filtered by the search box's text.
            FilterPatients();
            ChangeAddButtonVisibility();
        }

        public AsyncTapCommand<Patient> EditCommand
        {
            get
            {
                return _editCommand ?? (_editCommand = new AsyncTapCommand<Patient>(async (param) => await EditAsync(param)));
            }
        }

        private async Task EditAsync(Patient patient)
        {
            var navParam = new NavigationParameters
            {
                { "patient", patient },
            };

            await NavigationService.PushAsync<PatientPage>(navParam);
        }
    }
}
