/*
 * Edits the right-lobe part of an Echography handed over from the previous page: three dimensions,
 * a derived Volume, and four pick lists. InitializeAsync loads the four lists from the repository,
 * then restores the positive dimensions and the matching selections from the echography. Changing
 * any dimension recomputes Volume. NextCommand checks the dimensions, writes them with the
 * selected Ids back into the same Echography object, and pushes EchoLeftThyroidLobePage with it.
 * CheckValuesAreValid is protected and NavigateToNextPageAsync is protected virtual, so derived
 * classes can reuse or override the validation and the save step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using garbeRex.Thyroid.Models;
using garbeRex.Thyroid.Repository;
using garbeRex.Thyroid.Repository.Models;
using garbeRex.Thyroid.Repository.Models.ComboData;
using garbeRex.Thyroid.Services;
using garbeRex.Thyroid.Translations;
using garbeRex.Thyroid.Views;
using garbeRex.Shared.Commands;

namespace garbeRex.Thyroid.ViewModels
{
    public class EchoRightThyroidLobePageViewModel : ViewModelBase
    {
        private readonly IDatabaseRepository _databaseRepository;
        private readonly IAlertDialogService _alertDialogService;
        /// <summary>
        /// Must be passed in as "echography". It is never null-checked and is modified in place
        /// before being passed on.
        /// </summary>
        private Echography _echography;
        private List<EchoDensity> _echoDensities;
        private List<EchoStructure> _echoStructures;
        private List<EchoDopplerColor> _echoDopplerColors;
        private List<EchoPowerDoppler> _echoPowerDopplers;

        private EchoDensity _echoDensitySelectedItem;
        private EchoDopplerColor _echoDopplerColorSelectedItem;
        private EchoPowerDoppler _echoPowerDopplerSelectedItem;
        private EchoStructure _echoStructureSelectedItem;

        private decimal? _length;
        private decimal? _width;
        private decimal? _thickness;
        private decimal? _volume;

        private AsyncTapCommand _nextCommand;

        public EchoRightThyroidLobePageViewModel()
        {
            this._databaseRepository = TinyIoC.TinyIoCContainer.Current
               .Resolve<IDatabaseRepository>();
            this._alertDialogService = TinyIoC.TinyIoCContainer.Current
                .Resolve<IAlertDialogService>();
        }

        /// <summary>
        /// These setters compare lists by reference, so only assigning a different list instance
        /// raises a change.
        /// </summary>
        public List<EchoDensity> EchoDensities { 
            get => _echoDensities;
            set{
                if (_echoDensities != value)
                {
                    _echoDensities = value;
                    this.RaisePropertyChanged("EchoDensities");
                }
            }
        }
        public List<EchoStructure> EchoStructures
        {
            get => _echoStructures;
            set
            {
                if (_echoStructures != value)
                {
                    _echoStructures = value;
                    this.RaisePropertyChanged("EchoStructures");
                }
            }
        }
        public List<EchoDopplerColor> EchoDopplerColors
        {
            get => _echoDopplerColors;
            set
            {
                if (_echoDopplerColors != value)
                {
                    _echoDopplerColors = value;
                    this.RaisePropertyChanged("EchoDopplerColors");
                }
            }
        }
        public List<EchoPowerDoppler> EchoPowerDopplers
        {
            get => _echoPowerDopplers;
            set
            {
                if (_echoPowerDopplers != value)
                {
                    _echoPowerDopplers = value;
                    this.RaisePropertyChanged("EchoPowerDopplers");
                }
            }
        }

        /// <summary>
        /// A null selection means "none chosen" and is saved as Id 0.
        /// </summary>
        public EchoDensity EchoDensitySelectedItem
        {
            get => _echoDensitySelectedItem;
            set
            {
                if (_echoDensitySelectedItem != value)
                {
                    _echoDensitySelectedItem = value;
                    this.RaisePropertyChanged("EchoDensitySelectedItem");
                }
            }
        }

        public EchoDopplerColor EchoDopplerColorSelectedItem
        {
            get => _echoDopplerColorSelectedItem;
            set
            {
                if (_echoDopplerColorSelectedItem != value)
                {
                    _echoDopplerColorSelectedItem = value;
                    this.RaisePropertyChanged("EchoDopplerColorSelectedItem");
                }
            }
        }

        public EchoPowerDoppler EchoPowerDopplerSelectedItem
        {
            get => _echoPowerDopplerSelectedItem;
            set
            {
                if (_echoPowerDopplerSelectedItem != value)
                {
                    _echoPowerDopplerSelectedItem = value;
                    this.RaisePropertyChanged("EchoPowerDopplerSelectedItem");
                }
            }
        }
        public EchoStructure EchoStructureSelectedItem
        {
            get => _echoStructureSelectedItem;
            set
            {
                if (_echoStructureSelectedItem != value)
                {
                    _echoStructureSelectedItem = value;
                    this.RaisePropertyChanged("EchoStructureSelectedItem");
                }
            }
        }
        /// <summary>
        /// Length, Width and Thickness each recompute Volume when their value actually changes.
        /// </summary>
        public decimal? Length
        {
            get => _length;
            set
            {
                if (_length != value)
                {
                    _length = value;
                    this.RaisePropertyChanged("Length");
                    CalculateVolume();
                }
            }
        }

        public decimal? Width
        {
            get => _width;
            set
            {
                if (_width != value)
                {
                    _width = value;
                    this.RaisePropertyChanged("Width");
                    CalculateVolume();
                }
            }
        }
        public decimal? Thickness
        {
            get => _thickness;
            set
            {
                if (_thickness != value)
                {
                    _thickness = value;
                    this.RaisePropertyChanged("Thickness");
                    CalculateVolume();
                }
            }
        }

        /// <summary>
        /// Never read back from the echography. It is rebuilt from the restored dimensions, and
        /// stays null if none are restored, which is then saved as 0.
        /// </summary>
        public decimal? Volume
        {
            get => _volume;
            set
            {
                if (_volume != value)
                {
                    _volume = value;
                    this.RaisePropertyChanged("Volume");
                }
            }
        }

        /// <summary>
        /// A missing dimension counts as 0, so Volume is 0.00 until all three are entered, unlike
        /// Imc on the previous page, which becomes null. Example: 4 × 2 × 1.5 = 12, and 12 × 0.5234
        /// = 6.2808, which rounds to 6.28. Math.Round on decimal uses banker's rounding at the
        /// midpoint.
        /// </summary>
        public void CalculateVolume()
        {
            var length = Length.GetValueOrDefault();
            var width = Width.GetValueOrDefault();
            var thickness = Thickness.GetValueOrDefault();
            Volume = Math.Round(length * width * thickness * 0.5234m, 2);
        }

        internal override async Task InitializeAsync(NavigationParameters parameters)
        {
            _echography = (Echography)parameters["echography"];

            // The lists are loaded before the selection lookups below, which search them.
            EchoDensities = await _databaseRepository.GetComboDataAsync<EchoDensity>();
            EchoStructures = await _databaseRepository.GetComboDataAsync<EchoStructure>();
            EchoPowerDopplers = await _databaseRepository.GetComboDataAsync<EchoPowerDoppler>();
            EchoDopplerColors = await _databaseRepository.GetComboDataAsync<EchoDopplerColor>();

            // Zero means "not entered", so the field stays empty. Each dimension restored here
            // triggers CalculateVolume.
            if (_echography.RightLobeLength > 0)
            {
                Length = _echography.RightLobeLength;
            }

            if (_echography.RightLobeWidth > 0)
            {
                Width = _echography.RightLobeWidth;
            }

            if (_echography.RightThickness > 0)
            {
                Thickness = _echography.RightThickness;
            }

            // FirstOrDefault gives null when the stored Id is 0 or not in the list, which leaves
            // nothing selected.
            EchoDensitySelectedItem = EchoDensities
                .FirstOrDefault(ecd=>ecd.Id== _echography.RightLobeEcoDensityId);

            EchoStructureSelectedItem = EchoStructures
                .FirstOrDefault(ecs => ecs.Id == _echography.RightLobeEcoStructureId);

            EchoDopplerColorSelectedItem = EchoDopplerColors
                .FirstOrDefault(e => e.Id == _echography.RightLobeDopplerColorId);

            EchoPowerDopplerSelectedItem = EchoPowerDopplers
                .FirstOrDefault(e => e.Id == _echography.RightLobePowerDopplerId);
        }

        /// <summary>
        /// Each entered dimension must lie in the inclusive range 0 to 6: 6 passes and 6.01 fails.
        /// Empty fields are not checked. The checks run Length, Width, then Thickness, and stop at
        /// the first failure after an alert that names that field.
        /// </summary>
        protected async Task<bool> CheckValuesAreValid()
        {
            if (Length.HasValue)
            {
                if (Length.Value < 0 || Length.Value > 6)
                {
                    // The alert has an empty title, and the message is LobeValuesMessage with the
                    // field label filled in.
                    await _alertDialogService.DisplayAlertAsync("",
                        String.Format(TextResource.LobeValuesMessage, TextResource.Length_cm),
                        TextResource.Close);

                    return false;
                }
            }

            if (Width.HasValue)
            {
                if (Width.Value < 0 || Width.Value > 6)
                {
                    await _alertDialogService.DisplayAlertAsync("",
                        String.Format(TextResource.LobeValuesMessage, TextResource.Width_cm),
                        TextResource.Close);

                    return false;
                }
            }

            if (Thickness.HasValue)
            {
                if (Thickness.Value < 0 || Thickness.Value > 6)
                {
                    await _alertDialogService.DisplayAlertAsync("",
                        String.Format(TextResource.LobeValuesMessage, TextResource.Thickness_cm),
                        TextResource.Close);

                    return false;
                }
            }

            return true;
        }

        public AsyncTapCommand NextCommand =>
                   this._nextCommand ??
                   (this._nextCommand = new AsyncTapCommand(
                                            async () => { await this.NavigateToNextPageAsync(); }, 1000));

        /// <summary>
        /// On invalid input it returns without touching the echography, so the user stays on this
        /// page.
        /// </summary>
        protected virtual async Task NavigateToNextPageAsync()
        {
            if(!await CheckValuesAreValid())
            {
                return;
            }

            // Empty dimensions are stored as 0, and Volume is stored as the value last computed.
            _echography.RightLobeLength = Length.GetValueOrDefault();
            _echography.RightLobeWidth = Width.GetValueOrDefault();
            _echography.RightThickness = Thickness.GetValueOrDefault();
            _echography.RightVolume = Volume.GetValueOrDefault();

            // Each missing selection is stored as Id 0.
            _echography.RightLobeEcoDensityId = EchoDensitySelectedItem!= null ? EchoDensitySelectedItem.Id : 0;
            _echography.RightLobeDopplerColorId = EchoDopplerColorSelectedItem != null ? EchoDopplerColorSelectedItem.Id : 0;
            _echography.RightLobePowerDopplerId = EchoPowerDopplerSelectedItem != null ? EchoPowerDopplerSelectedItem.Id : 0;
            _echography.RightLobeEcoStructureId = EchoStructureSelectedItem != null ? EchoStructureSelectedItem.Id : 0;

            var navigationParameters = new NavigationParameters();
            navigationParameters.Add("echography", _echography);

            await NavigationService.PushAsync<EchoLeftThyroidLobePage>(navigationParameters);
        }
    }
}
