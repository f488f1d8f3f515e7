/*
 * View model for a page that edits extra fields of one echography record: two nullable carotid
 * artery values and two picks from combo lists. InitializeAsync takes the Echography passed under
 * the "echography" navigation key, loads both combo lists, copies the record's values into
 * bindable properties and matches its stored ids to list items. NextCommand writes the properties
 * back into that same object, saves it and pushes EchographyPage with the record's id. A
 * SQLiteException while saving or navigating is logged and shown as an alert instead of
 * propagating.
 */
namespace garbeRex.Thyroid.ViewModels
{
    using garbeRex.Shared.Commands;
    using garbeRex.Thyroid.Models;
    using garbeRex.Thyroid.Repository;
    using garbeRex.Thyroid.Repository.Models;
    using garbeRex.Thyroid.Repository.Models.ComboData;
    using garbeRex.Thyroid.Services;
    using garbeRex.Thyroid.Translations;
    using garbeRex.Thyroid.Views;
    using SQLite;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Xamarin.Forms;

    public class EchoExtraInfoPageViewModel : ViewModelBase
    {
        #region Fields

        private readonly IDatabaseRepository _databaseRepository;
        private readonly IAlertDialogService _alertDialogService;
        private readonly ILoggingService _loggingService;
        /// <summary>
        /// Set by InitializeAsync and changed in place by the save, so NextCommand relies on
        /// InitializeAsync having run first.
        /// </summary>
        private Echography _echography;
        private decimal? _leftCommonCarotidArtery;
        private decimal? _rightCommonCarotidArtery;
        private HistopathologicalBethesda _histopathologicalBethesdaSelectedItem;
        private Histopathologic _histopathologicSelectedItem;
        public List<HistopathologicalBethesda> _histopathologicalBethesdas;
        public List<Histopathologic> _histopathologics;
        private AsyncTapCommand _nextCommand;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Each instance resolves its three services once, from the shared TinyIoC container.
        /// </summary>
        public EchoExtraInfoPageViewModel()
        {
            _databaseRepository = TinyIoC.TinyIoCContainer.Current.Resolve<IDatabaseRepository>();
            _alertDialogService = TinyIoC.TinyIoCContainer.Current.Resolve<IAlertDialogService>();
            _loggingService = TinyIoC.TinyIoCContainer.Current.Resolve<ILoggingService>();
        }

        #endregion Constructors

        #region Properties

        public decimal? LeftCommonCarotidArtery
        {
            get { return _leftCommonCarotidArtery; }
            set
            {
                // PropertyChanged is raised only on a real change, so assigning the same value
                // again notifies no binding; the selection and list setters below raise it on
                // every assignment.
                if (_leftCommonCarotidArtery != value)
                {
                    _leftCommonCarotidArtery = value;
                    RaisePropertyChanged(nameof(LeftCommonCarotidArtery));
                }
            }
        }

        public decimal? RightCommonCarotidArtery
        {
            get { return _rightCommonCarotidArtery; }
            set
            {
                if (_rightCommonCarotidArtery != value)
                {
                    _rightCommonCarotidArtery = value;
                    RaisePropertyChanged(nameof(RightCommonCarotidArtery));
                }
            }
        }

        public HistopathologicalBethesda HistopathologicalBethesdaSelectedItem
        {
            get { return _histopathologicalBethesdaSelectedItem; }
            set
            {
                _histopathologicalBethesdaSelectedItem = value;
                RaisePropertyChanged(nameof(HistopathologicalBethesdaSelectedItem));
            }
        }

        public Histopathologic HistopathologicSelectedItem
        {
            get { return _histopathologicSelectedItem; }
            set
            {
                _histopathologicSelectedItem = value;
                RaisePropertyChanged(nameof(HistopathologicSelectedItem));
            }
        }

        public List<HistopathologicalBethesda> HistopathologicalBethesdas
        {
            get { return _histopathologicalBethesdas; }
            set
            {
                _histopathologicalBethesdas = value;
                RaisePropertyChanged(nameof(HistopathologicalBethesdas));
            }
        }

        public List<Histopathologic> Histopathologics
        {
            get { return _histopathologics; }
            set
            {
                _histopathologics = value;
                RaisePropertyChanged(nameof(Histopathologics));
            }
        }

        #endregion Properties

        #region Methods

        internal override async Task InitializeAsync(NavigationParameters parameters)
        {
            // A non-null value of another type under this key throws InvalidCastException here; a
            // null value passes the cast and fails on the first member access below.
            _echography = (Echography)parameters["echography"];
            // Both lists must be loaded before the selections are set, because the lookups below
            // search them.
            HistopathologicalBethesdas = await _databaseRepository.GetComboDataAsync<HistopathologicalBethesda>();
            Histopathologics = await _databaseRepository.GetComboDataAsync<Histopathologic>();
            RightCommonCarotidArtery = _echography.RightCommonCarotidArtery;
            LeftCommonCarotidArtery = _echography.LeftCommonCarotidArtery;
            // FirstOrDefault gives null when no item's Id equals the stored id; for example a
            // record saved with 0 for no pick, where no item has Id 0, shows no selection.
            HistopathologicalBethesdaSelectedItem = HistopathologicalBethesdas.FirstOrDefault(e => e.Id == _echography.BethesdaResultId);
            HistopathologicSelectedItem = Histopathologics.FirstOrDefault(e => e.Id == _echography.HistoPathologicResultId);
        }

        #endregion Methods

        #region Commands

        public AsyncTapCommand NextCommand
        {
            get
            {
                // Built once and cached, so every read of the property returns the same command.
                return _nextCommand ??
                    (_nextCommand = new AsyncTapCommand(async () =>
                    {
                        await UpdateEchographyAndNavigateToNextPageAsync();
                    }, 1000));
            }
        }

        #endregion Commands

        #region Private Methods

        private async Task UpdateEchographyAndNavigateToNextPageAsync()
        {
            try
            {
                _echography.RightCommonCarotidArtery = RightCommonCarotidArtery;
                _echography.LeftCommonCarotidArtery = LeftCommonCarotidArtery;
                // No selection is stored as 0, which the lookup in InitializeAsync turns back into
                // no selection as long as no list item has Id 0.
                _echography.BethesdaResultId = HistopathologicalBethesdaSelectedItem != null ? HistopathologicalBethesdaSelectedItem.Id : 0;
                _echography.HistoPathologicResultId = HistopathologicSelectedItem != null ? HistopathologicSelectedItem.Id : 0;
                // The record is saved before navigating, and the next page receives only its id,
                // not the object.
                await _databaseRepository.UpdateEchographyAsync(_echography);

                var parameter = new NavigationParameters()
                {
                    { "echographyId", _echography.Id }
                };

                await NavigationService.PushAsync<EchographyPage>(parameter);
            }
            catch (SQLiteException e)
            {
                _loggingService.LogException(e);
                await _alertDialogService.DisplayAlertAsync(string.Empty, TextResource.MessageSaveFail, TextResource.Close);
            }
        }

        #endregion Private Methods
    }
}
