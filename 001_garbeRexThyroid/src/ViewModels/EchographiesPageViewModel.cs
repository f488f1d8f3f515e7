/*
 * Loads exams from the repository, either all of them or one patient's, groups them by patient
 * with the newest first, and offers commands to add, view, edit and delete. InitializeAsync with
 * parameters stores the patient before calling the parameterless overload, which chooses the query
 * from it, so the patient has to be set first. The flat list is kept next to the groups. Deleting
 * removes an exam from the database and from that list, then regroups without reloading, and each
 * regrouping also recomputes the add button's visibility.
 */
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
    /// <summary>
    /// Exam list grouped by patient: every exam when opened from home, one patient's exams when
    /// opened from the patient list.
    /// </summary>
    public class EchographiesPageViewModel : ViewModelBase
    {
        private readonly IAlertDialogService _alertDialogService;
        private readonly IDatabaseRepository _databaseRepository;
        /// <summary>
        /// Null when opened from home; a new exam needs a patient, so the add button then stays
        /// hidden.
        /// </summary>
        private Patient _patient;
        /// <summary>
        /// Flat list behind the groups; DeleteAsync and ChangeAddButtonVisibility work on it.
        /// </summary>
        private List<Echography> _echographies;
        /// <summary>
        /// Keyed by the patient's full name; exams whose patient or name is null share one group
        /// with a null key.
        /// </summary>
        private List<IGrouping<string, Echography>> _echographiesGrouped;
        private bool _isVisibleAddButton;
        private AsyncTapCommand _addCommand;
        private AsyncTapCommand<Echography> _viewCommand;
        private AsyncTapCommand<Echography> _editCommand;
        private AsyncTapCommand<Echography> _deleteCommand;

        public EchographiesPageViewModel()
        {
            _alertDialogService = TinyIoCContainer.Current.Resolve<IAlertDialogService>();
            _databaseRepository = TinyIoCContainer.Current.Resolve<IDatabaseRepository>();
        }

        public List<IGrouping<string, Echography>> EchographiesGrouped
        {
            get
            {
                return _echographiesGrouped;
            }
            set
            {
                _echographiesGrouped = value;
                RaisePropertyChanged();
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
            _echographies = _patient == null
                ? await _databaseRepository.GetEchographiesAsync()
                : await _databaseRepository.GetEchographiesAsync(_patient.Id);
            GroupEchographies();
        }

        internal override async Task InitializeAsync(NavigationParameters parameters)
        {
            // A null value under "patient" leaves _patient null, and every exam is then loaded as
            // from home.
            _patient = (Patient)parameters["patient"];
            await InitializeAsync();
        }

        /// <summary>
        /// One group a patient, the newest exam first.
        /// </summary>
        private void GroupEchographies()
        {
            // Sorting before grouping matters: GroupBy keeps the source order, so within each
            // group the exams stay newest first and the groups follow their newest exam. Exams A
            // (patient P, March), B (Q, February) and C (P, January) give P: A, C, then Q: B.
            EchographiesGrouped = _echographies
                .OrderByDescending(e => e.EchographyDate)
                .GroupBy(e => e.Patient?.FullName)
                .ToList();
            ChangeAddButtonVisibility();
        }

        /// <summary>
        /// All is true on an empty list, so a patient with no exams still gets the add button. The
        /// button only follows expansion changes when this method runs again.
        /// </summary>
        public void ChangeAddButtonVisibility()
        {
            // The add button is hidden while any row is expanded.
            IsVisibleAddButton = _patient != null && _echographies.All(e => !e.IsExpanded);
        }

        /// <summary>
        /// Created on first read and reused afterwards.
        /// </summary>
        public AsyncTapCommand AddCommand => _addCommand ?? (_addCommand = new AsyncTapCommand(async () => await AddAsync()));

        private async Task AddAsync()
        {
            // Only the patient is passed, with no "echography" entry, unlike EditAsync.
            var navParam = new NavigationParameters
            {
                { "patient", _patient },
            };

            await NavigationService.PushAsync<EchoPersonalDataPage>(navParam);
        }

        public AsyncTapCommand<Echography> ViewCommand => _viewCommand ?? (_viewCommand = new AsyncTapCommand<Echography>(async (param) => await ViewAsync(param)));

        private async Task ViewAsync(Echography echography)
        {
            // Only the id is passed; the exam page loads the exam itself.
            var navParam = new NavigationParameters
            {
                { "echographyId", echography.Id },
            };

            await NavigationService.PushAsync<EchographyPage>(navParam);
        }

        public AsyncTapCommand<Echography> EditCommand => _editCommand ?? (_editCommand = new AsyncTapCommand<Echography>(async (param) => await EditAsync(param)));

        private async Task EditAsync(Echography echography)
        {
            // The wizard needs the whole exam, with its options and nodules, not the list's row.
            Echography fullEchography = await _databaseRepository.GetEchographyAsync(echography.Id);
            // The patient comes from the loaded exam rather than _patient, so editing also works
            // when the list was opened from home and _patient is null.
            var navParam = new NavigationParameters
            {
                { "patient", fullEchography.Patient },
                { "echography", fullEchography },
            };

            await NavigationService.PushAsync<EchoPersonalDataPage>(navParam);
        }

        public AsyncTapCommand<Echography> DeleteCommand => _deleteCommand ?? (_deleteCommand = new AsyncTapCommand<Echography>(async (param) => await DeleteAsync(param)));

        private async Task DeleteAsync(Echography echography)
        {
            bool result = await _alertDialogService.DisplayAlertAsync(
                TextResource.Warning,
                TextResource.MessageConfirmDeleteEchography,
                TextResource.Yes,
                TextResource.No);
            // Only a true answer from the dialog goes on to delete.
            if (!result)
            {
                return;
            }

            await _databaseRepository.DeleteEchographyAsync(echography.Id);
            // The local list is updated and regrouped instead of reloading from the database.
            _echographies.Remove(echography);
            GroupEchographies();
        }
    }
}
