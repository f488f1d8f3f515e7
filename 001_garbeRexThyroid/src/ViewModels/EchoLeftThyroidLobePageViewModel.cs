/*
 * Takes the exam passed under "echography", fills the shared lobe form with the option lists and
 * any left-lobe values already stored, and on the next step writes the form back onto that same
 * exam before handing it to the nodule map. InitializeAsync has to run first, since it is the only
 * place _echography is set. NavigateToNextPageAsync stops without touching the exam when the base
 * check fails. Stored values and form fields round-trip: 0 means not entered or not selected in
 * both directions.
 */
using System.Linq;
using System.Threading.Tasks;
using garbeRex.Thyroid.Models;
using garbeRex.Thyroid.Repository;
using garbeRex.Thyroid.Repository.Models;
using garbeRex.Thyroid.Repository.Models.ComboData;
using garbeRex.Thyroid.Views;

namespace garbeRex.Thyroid.ViewModels
{
    /// <summary>
    /// Left-lobe step: the same form as the right lobe (lists, dimensions, volume and the 0-6 cm
    /// check come from the base class), but it reads and writes the left-lobe fields of the exam
    /// and passes it on to the nodule map.
    /// </summary>
    public class EchoLeftThyroidLobePageViewModel : EchoRightThyroidLobePageViewModel
    {
        private readonly IDatabaseRepository _databaseRepository;
        /// <summary>
        /// The exam received from the previous step; this same object is what gets passed on, so
        /// the edits made here accumulate on it.
        /// </summary>
        private Echography _echography;

        public EchoLeftThyroidLobePageViewModel()
        {
            this._databaseRepository = TinyIoC.TinyIoCContainer.Current
               .Resolve<IDatabaseRepository>();
        }

        internal override async Task InitializeAsync(NavigationParameters parameters)
        {
            // The base version is not called: it would fill the form with the right-lobe values.
            _echography = (Echography)parameters["echography"];

            // The lists are loaded before the selections below, which are looked up in them.
            EchoDensities = await _databaseRepository.GetComboDataAsync<EchoDensity>();
            EchoStructures = await _databaseRepository.GetComboDataAsync<EchoStructure>();
            EchoPowerDopplers = await _databaseRepository.GetComboDataAsync<EchoPowerDoppler>();
            EchoDopplerColors = await _databaseRepository.GetComboDataAsync<EchoDopplerColor>();

            // A stored 0 means the lobe was not measured yet, so the field keeps its current value
            // rather than showing 0.
            if (_echography.LeftLobeLength > 0)
            {
                Length = _echography.LeftLobeLength;
            }

            if (_echography.LeftLobeWidth > 0)
            {
                Width = _echography.LeftLobeWidth;
            }

            if (_echography.LeftThickness > 0)
            {
                Thickness = _echography.LeftThickness;
            }

            // FirstOrDefault gives null when the stored id is 0 or matches no option, which leaves
            // the picker empty.
            EchoDensitySelectedItem = EchoDensities
                .FirstOrDefault(ecd => ecd.Id == _echography.LeftLobeEcoDensityId);

            EchoStructureSelectedItem = EchoStructures
                .FirstOrDefault(ecs => ecs.Id == _echography.LeftLobeEcoStructureId);

            EchoDopplerColorSelectedItem = EchoDopplerColors
                .FirstOrDefault(e => e.Id == _echography.LeftLobeDopplerColorId);

            EchoPowerDopplerSelectedItem = EchoPowerDopplers
                .FirstOrDefault(e => e.Id == _echography.LeftLobePowerDopplerId);
        }

        protected override async Task NavigateToNextPageAsync()
        {
            // On invalid values the user stays on the page and the exam keeps its previous
            // left-lobe values.
            if (!await CheckValuesAreValid())
            {
                return;
            }

            // An empty field is stored as 0, which InitializeAsync reads back as not entered.
            _echography.LeftLobeLength = Length.GetValueOrDefault();
            _echography.LeftLobeWidth = Width.GetValueOrDefault();
            _echography.LeftThickness = Thickness.GetValueOrDefault();
            _echography.LeftVolume = Volume.GetValueOrDefault();
            // Both lobes are known from here on: the thyroid volume is their sum.
            _echography.ThyroidVolume = _echography.RightVolume + _echography.LeftVolume;

            // No selection is stored as id 0, which the lookups in InitializeAsync turn back into
            // no selection.
            _echography.LeftLobeEcoDensityId = EchoDensitySelectedItem != null ? EchoDensitySelectedItem.Id : 0;
            _echography.LeftLobeDopplerColorId = EchoDopplerColorSelectedItem != null ? EchoDopplerColorSelectedItem.Id : 0;
            _echography.LeftLobePowerDopplerId = EchoPowerDopplerSelectedItem != null ? EchoPowerDopplerSelectedItem.Id : 0;
            _echography.LeftLobeEcoStructureId = EchoStructureSelectedItem != null ? EchoStructureSelectedItem.Id : 0;

            var navigationParameters = new NavigationParameters();
            navigationParameters.Add("echography", _echography);

            await NavigationService.PushAsync<NoduleGraphicalLocalizationPage>(navigationParameters);
        }
    }
}
