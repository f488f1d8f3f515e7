/*
 * Edits the isthmus part of an echography record that travels between pages as the "echography"
 * navigation parameter. InitializeAsync loads the pathology choices from the local database. It
 * then copies the record's length, thickness and pathology id into bindable properties.
 * NavigateToNextPageAsync writes the edited values back into the same object and passes it on to
 * the score page. Nothing is saved to the database here; only the in-memory record changes.
 */
using garbeRex.Shared.Commands;
using garbeRex.Thyroid.Models;
using garbeRex.Thyroid.Repository;
using garbeRex.Thyroid.Repository.Models;
using garbeRex.Thyroid.Repository.Models.ComboData;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace garbeRex.Thyroid.ViewModels
{
    public class EchoThyroidIsthmusPageViewModel : ViewModelBase
    {
        private readonly IDatabaseRepository _databaseRepository;

        private Echography _echography;

        private IsthmusPatologic _isthmusPatologicSelectedItem;
        private decimal? _length;
        private decimal? _tickness;

        public List<IsthmusPatologic> _isthmusPatologics;

        private AsyncTapCommand _nextCommand;

        public EchoThyroidIsthmusPageViewModel()
        {
            _databaseRepository = TinyIoC.TinyIoCContainer.Current.Resolve<IDatabaseRepository>();
        }

        public IsthmusPatologic IsthmusPatologicSelectedItem
        {
            get => _isthmusPatologicSelectedItem;
            set
            {
                // Raises the change notice on every set, even when the same item is assigned
                // again, unlike Length and Thickness.
                _isthmusPatologicSelectedItem = value;
                RaisePropertyChanged(nameof(IsthmusPatologicSelectedItem));
            }
        }

        public decimal? Length
        {
            get => _length;
            set
            {
                if (_length != value)
                {
                    _length = value;
                    RaisePropertyChanged(nameof(Length));
                }
            }
        }

        public decimal? Thickness
        {
            get => _tickness;
            set
            {
                if (_tickness != value)
                {
                    _tickness = value;
                    RaisePropertyChanged(nameof(Thickness));
                }
            }
        }

        public List<IsthmusPatologic> IsthmusPatologics
        {
            get => _isthmusPatologics;
            set
            {
                _isthmusPatologics = value;
                RaisePropertyChanged(nameof(IsthmusPatologics));
            }
        }

        internal override async Task InitializeAsync(NavigationParameters parameters)
        {
            _echography = (Echography)parameters["echography"];
            // The combo list must be loaded before the selection is resolved below, because the
            // selected item is looked up in this list.
            IsthmusPatologics = await _databaseRepository.GetComboDataAsync<IsthmusPatologic>();

            Length = _echography.IsthmusLength;
            Thickness = _echography.IsthmusThickness;

            // FirstOrDefault leaves the selection null when no choice has the stored id, for
            // example a record holding 0 while no item in the list has Id 0.
            IsthmusPatologicSelectedItem = IsthmusPatologics.FirstOrDefault(ips => ips.Id == _echography.IsthmusPatologicId);
        }

        public AsyncTapCommand NextCommand => _nextCommand ?? (_nextCommand = new AsyncTapCommand(async () => { await NavigateToNextPageAsync(); }, 1000));

        private async Task NavigateToNextPageAsync()
        {
            _echography.IsthmusLength = Length;
            _echography.IsthmusThickness = Thickness;
            // No selection is stored as 0, which InitializeAsync maps back to no selection on the
            // next visit when no choice has Id 0.
            _echography.IsthmusPatologicId = IsthmusPatologicSelectedItem != null ? IsthmusPatologicSelectedItem.Id : 0;

            NavigationParameters navigationParameters = new NavigationParameters
            {
                { "echography", _echography }
            };

            await NavigationService.PushAsync<Views.EchoScorePage>(navigationParameters);
        }
    }
}
