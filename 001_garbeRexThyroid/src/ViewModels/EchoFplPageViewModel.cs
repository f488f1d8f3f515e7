/*
 * Drives the form for one nodule of an ultrasound exam. InitializeAsync takes the exam and one of
 * its nodules from the navigation parameters, fills every option list from the repository, and
 * then restores the nodule's stored sizes and option ids into bindable properties. Changing the
 * width, height or craniocaudal diameter recomputes Volume through the lobe volume calculator.
 * NextCommand writes every property back onto the same nodule object, with blanks becoming 0. It
 * then pushes either another instance of this page for the following nodule or the isthmus page,
 * passing the same exam along. InitializeAsync has to run before NextCommand, because both use the
 * exam and nodule fields it sets.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using garbeRex.Shared.Commands;
using garbeRex.Thyroid.Helpers;
using garbeRex.Thyroid.Models;
using garbeRex.Thyroid.Repository;
using garbeRex.Thyroid.Repository.Models;
using garbeRex.Thyroid.Repository.Models.ComboData;
using garbeRex.Thyroid.Translations;
using garbeRex.Thyroid.Views;

namespace garbeRex.Thyroid.ViewModels
{
    /// <summary>
    /// One page per nodule (FPL: focal pathological lesion): takes the exam and one of its nodules,
    /// records the nodule's findings, size and computed volume on it, then goes on to the next
    /// nodule or, after the last one, to the isthmus step. Nothing is saved here; the nodules are
    /// stored with the exam on the score page.
    /// </summary>
    public class EchoFplPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolved once in the constructor and used only to load the option lists.
        /// </summary>
        private readonly IDatabaseRepository _databaseRepository;
        /// <summary>
        /// The exam passed in. Its Nodules list is walked to find the next nodule, and the object
        /// itself is handed to the next page, so the edits made on each nodule page stay on it.
        /// </summary>
        private Echography _echography;
        /// <summary>
        /// The nodule this page edits. NavigateToNextPageAsync writes the form onto this instance
        /// and not onto a copy, so the changes can be seen through _echography.Nodules.
        /// </summary>
        private EchographyNodule _echographyNodule;

        private string _title;
        /// <summary>
        /// One list per option table, each bound to a picker. All of them except the topographies
        /// hold the whole table as the repository returns it.
        /// </summary>
        private List<Topography> _topographies;
        private List<NoduleSolidOmogen> _noduleSolidOmogens;
        private List<NoduleSolidNeomogen> _noduleSolidNeomogens;
        private List<NoduleTransonic> _noduleTransonics;
        private List<RealTimeElastography> _realTimeElastographies;
        private List<PeripheralContour> _peripheralContours;
        private List<NoduleForm> _noduleForms;
        private List<PosteriorFeature> _posteriorFeatures;
        private List<DopplerVascularizationNodule> _dopplerVascularizationNodules;
        private List<NoduleMicrocalicifications> _noduleMicrocalicifications;
        private List<ArhitectonicDisorganizationTumor> _arhitectonicDisorganizationTumors;
        private List<LocoregionalAdenopathy> _locoregionalAdenopathies;
        private List<NoduleLocalization> _noduleLocalizations;
        private List<AdenopathyEcoStructure> _adenopathyEcoStructures;
        private List<AdenopathyCountour> _adenopathyCountours;
        private List<AdenopathyVascularization> _adenopathyVascularizations;

        /// <summary>
        /// The choice shown in each picker. Each one starts from the nodule's stored id and is
        /// turned back into an id on the way out. Null means nothing is chosen and is stored as 0.
        /// </summary>
        private Topography _topographySelectedItem;
        private NoduleSolidOmogen _noduleSolidOmogenSelectedItem;
        private NoduleSolidNeomogen _noduleSolidNeomogenSelectedItem;
        private NoduleTransonic _noduleTransonicSelectedItem;
        private RealTimeElastography _realTimeElastographySelectedItem;
        private PeripheralContour _peripheralContourSelectedItem;
        private NoduleForm _noduleFormSelectedItem;
        private PosteriorFeature _posteriorFeatureSelectedItem;
        private DopplerVascularizationNodule _dopplerVascularizationNoduleSelectedItem;
        private NoduleMicrocalicifications _noduleMicrocalicificationsSelectedItem;
        private ArhitectonicDisorganizationTumor _arhitectonicDisorganizationTumorSelectedItem;
        private LocoregionalAdenopathy _locoregionalAdenopathySelectedItem;
        private NoduleLocalization _noduleLocalizationSelectedItem;
        private AdenopathyEcoStructure _adenopathyEcoStructureSelectedItem;
        private AdenopathyCountour _adenopathyCountourSelectedItem;
        private AdenopathyVascularization _adenopathyVascularizationSelectedItem;

        /// <summary>
        /// Null means the field is blank. On load, stored values of 0 or less are left null, so
        /// with NullableDecimalToStringConverter the entry shows empty text instead of 0.
        /// </summary>
        private decimal? _width;
        private decimal? _height;
        private decimal? _craniocaudalDiameter;
        /// <summary>
        /// A derived value that is recomputed whenever a dimension changes. This class never reads
        /// the nodule's stored volume, so on load the volume comes from the stored dimensions.
        /// </summary>
        private decimal? _volume;
        /// <summary>
        /// Typed in directly. Unlike the three dimensions, it does not feed the volume.
        /// </summary>
        private decimal? _strainRatio;

        /// <summary>
        /// Created on the first read of NextCommand and reused after that.
        /// </summary>
        private AsyncTapCommand _nextCommand;

        public EchoFplPageViewModel()
        {
            // IDatabaseRepository must be registered in the current TinyIoC container before this
            // view model is built, otherwise the resolve throws and construction fails.
            this._databaseRepository = TinyIoC.TinyIoCContainer.Current
               .Resolve<IDatabaseRepository>();
        }

        /// <summary>
        /// Names the lobe and the nodule number, e.g. "Right lobe nodule 3", since every nodule
        /// gets the same form.
        /// </summary>
        public string Title
        {
            get => _title;
            // Like every property here, the setter raises a change only when the new value
            // differs, so assigning the same value again sends no notification to the view.
            set
            {
                if (_title != value)
                {
                    _title = value;
                    // The name comes from nameof, so it stays in step with the property if the
                    // property is renamed.
                    RaisePropertyChanged(nameof(Title));
                }
            }
        }

        /// <summary>
        /// Option lists are replaced as a whole. For a List, != compares references, so only a new
        /// list object notifies the view; adding to the current list would not.
        /// </summary>
        public List<Topography> Topographies
        {
            get => _topographies;
            set
            {
                if (_topographies != value)
                {
                    _topographies = value;
                    RaisePropertyChanged(nameof(Topographies));
                }
            }
        }

        public List<NoduleSolidOmogen> NoduleSolidOmogens
        {
            get => _noduleSolidOmogens;
            set
            {
                if (_noduleSolidOmogens != value)
                {
                    _noduleSolidOmogens = value;
                    RaisePropertyChanged(nameof(NoduleSolidOmogens));
                }
            }
        }

        public List<NoduleSolidNeomogen> NoduleSolidNeomogens
        {
            get => _noduleSolidNeomogens;
            set
            {
                if (_noduleSolidNeomogens != value)
                {
                    _noduleSolidNeomogens = value;
                    RaisePropertyChanged(nameof(NoduleSolidNeomogens));
                }
            }
        }

        public List<NoduleTransonic> NoduleTransonics
        {
            get => _noduleTransonics;
            set
            {
                if (_noduleTransonics != value)
                {
                    _noduleTransonics = value;
                    RaisePropertyChanged(nameof(NoduleTransonics));
                }
            }
        }

        public List<RealTimeElastography> RealTimeElastographies
        {
            get => _realTimeElastographies;
            set
            {
                if (_realTimeElastographies != value)
                {
                    _realTimeElastographies = value;
                    RaisePropertyChanged(nameof(RealTimeElastographies));
                }
            }
        }

        public List<PeripheralContour> PeripheralContours
        {
            get => _peripheralContours;
            set
            {
                if (_peripheralContours != value)
                {
                    _peripheralContours = value;
                    RaisePropertyChanged(nameof(PeripheralContours));
                }
            }
        }

        public List<NoduleForm> NoduleForms
        {
            get => _noduleForms;
            set
            {
                if (_noduleForms != value)
                {
                    _noduleForms = value;
                    RaisePropertyChanged(nameof(NoduleForms));
                }
            }
        }

        public List<PosteriorFeature> PosteriorFeatures
        {
            get => _posteriorFeatures;
            set
            {
                if (_posteriorFeatures != value)
                {
                    _posteriorFeatures = value;
                    RaisePropertyChanged(nameof(PosteriorFeatures));
                }
            }
        }

        public List<DopplerVascularizationNodule> DopplerVascularizationNodules
        {
            get => _dopplerVascularizationNodules;
            set
            {
                if (_dopplerVascularizationNodules != value)
                {
                    _dopplerVascularizationNodules = value;
                    RaisePropertyChanged(nameof(DopplerVascularizationNodules));
                }
            }
        }

        /// <summary>
        /// This property has the same name as its item type. Inside GetComboDataAsync&lt;...&gt;
        /// the name means the type, and elsewhere in this class it means this property, so renaming
        /// either one changes what each use refers to.
        /// </summary>
        public List<NoduleMicrocalicifications> NoduleMicrocalicifications
        {
            get => _noduleMicrocalicifications;
            set
            {
                if (_noduleMicrocalicifications != value)
                {
                    _noduleMicrocalicifications = value;
                    RaisePropertyChanged(nameof(NoduleMicrocalicifications));
                }
            }
        }

        public List<ArhitectonicDisorganizationTumor> ArhitectonicDisorganizationTumors
        {
            get => _arhitectonicDisorganizationTumors;
            set
            {
                if (_arhitectonicDisorganizationTumors != value)
                {
                    _arhitectonicDisorganizationTumors = value;
                    RaisePropertyChanged(nameof(ArhitectonicDisorganizationTumors));
                }
            }
        }

        public List<LocoregionalAdenopathy> LocoregionalAdenopathies
        {
            get => _locoregionalAdenopathies;
            set
            {
                if (_locoregionalAdenopathies != value)
                {
                    _locoregionalAdenopathies = value;
                    RaisePropertyChanged(nameof(LocoregionalAdenopathies));
                }
            }
        }

        public List<NoduleLocalization> NoduleLocalizations
        {
            get => _noduleLocalizations;
            set
            {
                if (_noduleLocalizations != value)
                {
                    _noduleLocalizations = value;
                    RaisePropertyChanged(nameof(NoduleLocalizations));
                }
            }
        }

        public List<AdenopathyEcoStructure> AdenopathyEcoStructures
        {
            get => _adenopathyEcoStructures;
            set
            {
                if (_adenopathyEcoStructures != value)
                {
                    _adenopathyEcoStructures = value;
                    RaisePropertyChanged(nameof(AdenopathyEcoStructures));
                }
            }
        }

        public List<AdenopathyCountour> AdenopathyCountours
        {
            get => _adenopathyCountours;
            set
            {
                if (_adenopathyCountours != value)
                {
                    _adenopathyCountours = value;
                    RaisePropertyChanged(nameof(AdenopathyCountours));
                }
            }
        }

        public List<AdenopathyVascularization> AdenopathyVascularizations
        {
            get => _adenopathyVascularizations;
            set
            {
                if (_adenopathyVascularizations != value)
                {
                    _adenopathyVascularizations = value;
                    RaisePropertyChanged(nameof(AdenopathyVascularizations));
                }
            }
        }

        /// <summary>
        /// Holds an entry of Topographies, which only has the current lobe's entries. A stored id
        /// from the other lobe finds no match and leaves this null.
        /// </summary>
        public Topography TopographySelectedItem
        {
            get => _topographySelectedItem;
            set
            {
                if (_topographySelectedItem != value)
                {
                    _topographySelectedItem = value;
                    RaisePropertyChanged(nameof(TopographySelectedItem));
                }
            }
        }

        public NoduleSolidOmogen NoduleSolidOmogenSelectedItem
        {
            get => _noduleSolidOmogenSelectedItem;
            set
            {
                if (_noduleSolidOmogenSelectedItem != value)
                {
                    _noduleSolidOmogenSelectedItem = value;
                    RaisePropertyChanged(nameof(NoduleSolidOmogenSelectedItem));
                }
            }
        }

        public NoduleSolidNeomogen NoduleSolidNeomogenSelectedItem
        {
            get => _noduleSolidNeomogenSelectedItem;
            set
            {
                if (_noduleSolidNeomogenSelectedItem != value)
                {
                    _noduleSolidNeomogenSelectedItem = value;
                    RaisePropertyChanged(nameof(NoduleSolidNeomogenSelectedItem));
                }
            }
        }

        public NoduleTransonic NoduleTransonicSelectedItem
        {
            get => _noduleTransonicSelectedItem;
            set
            {
                if (_noduleTransonicSelectedItem != value)
                {
                    _noduleTransonicSelectedItem = value;
                    RaisePropertyChanged(nameof(NoduleTransonicSelectedItem));
                }
            }
        }

        public RealTimeElastography RealTimeElastographySelectedItem
        {
            get => _realTimeElastographySelectedItem;
            set
            {
                if (_realTimeElastographySelectedItem != value)
                {
                    _realTimeElastographySelectedItem = value;
                    RaisePropertyChanged(nameof(RealTimeElastographySelectedItem));
                }
            }
        }

        public PeripheralContour PeripheralContourSelectedItem
        {
            get => _peripheralContourSelectedItem;
            set
            {
                if (_peripheralContourSelectedItem != value)
                {
                    _peripheralContourSelectedItem = value;
                    RaisePropertyChanged(nameof(PeripheralContourSelectedItem));
                }
            }
        }

        public NoduleForm NoduleFormSelectedItem
        {
            get => _noduleFormSelectedItem;
            set
            {
                if (_noduleFormSelectedItem != value)
                {
                    _noduleFormSelectedItem = value;
                    RaisePropertyChanged(nameof(NoduleFormSelectedItem));
                }
            }
        }

        public PosteriorFeature PosteriorFeatureSelectedItem
        {
            get => _posteriorFeatureSelectedItem;
            set
            {
                if (_posteriorFeatureSelectedItem != value)
                {
                    _posteriorFeatureSelectedItem = value;
                    RaisePropertyChanged(nameof(PosteriorFeatureSelectedItem));
                }
            }
        }

        public DopplerVascularizationNodule DopplerVascularizationNoduleSelectedItem
        {
            get => _dopplerVascularizationNoduleSelectedItem;
            set
            {
                if (_dopplerVascularizationNoduleSelectedItem != value)
                {
                    _dopplerVascularizationNoduleSelectedItem = value;
                    RaisePropertyChanged(nameof(DopplerVascularizationNoduleSelectedItem));
                }
            }
        }

        public NoduleMicrocalicifications NoduleMicrocalicificationsSelectedItem
        {
            get => _noduleMicrocalicificationsSelectedItem;
            set
            {
                if (_noduleMicrocalicificationsSelectedItem != value)
                {
                    _noduleMicrocalicificationsSelectedItem = value;
                    RaisePropertyChanged(nameof(NoduleMicrocalicificationsSelectedItem));
                }
            }
        }

        public ArhitectonicDisorganizationTumor ArhitectonicDisorganizationTumorSelectedItem
        {
            get => _arhitectonicDisorganizationTumorSelectedItem;
            set
            {
                if (_arhitectonicDisorganizationTumorSelectedItem != value)
                {
                    _arhitectonicDisorganizationTumorSelectedItem = value;
                    RaisePropertyChanged(nameof(ArhitectonicDisorganizationTumorSelectedItem));
                }
            }
        }

        public LocoregionalAdenopathy LocoregionalAdenopathySelectedItem
        {
            get => _locoregionalAdenopathySelectedItem;
            set
            {
                if (_locoregionalAdenopathySelectedItem != value)
                {
                    _locoregionalAdenopathySelectedItem = value;
                    RaisePropertyChanged(nameof(LocoregionalAdenopathySelectedItem));
                }
            }
        }

        public NoduleLocalization NoduleLocalizationSelectedItem
        {
            get => _noduleLocalizationSelectedItem;
            set
            {
                if (_noduleLocalizationSelectedItem != value)
                {
                    _noduleLocalizationSelectedItem = value;
                    RaisePropertyChanged(nameof(NoduleLocalizationSelectedItem));
                }
            }
        }

        public AdenopathyEcoStructure AdenopathyEcoStructureSelectedItem
        {
            get => _adenopathyEcoStructureSelectedItem;
            set
            {
                if (_adenopathyEcoStructureSelectedItem != value)
                {
                    _adenopathyEcoStructureSelectedItem = value;
                    RaisePropertyChanged(nameof(AdenopathyEcoStructureSelectedItem));
                }
            }
        }

        public AdenopathyCountour AdenopathyCountourSelectedItem
        {
            get => _adenopathyCountourSelectedItem;
            set
            {
                if (_adenopathyCountourSelectedItem != value)
                {
                    _adenopathyCountourSelectedItem = value;
                    RaisePropertyChanged(nameof(AdenopathyCountourSelectedItem));
                }
            }
        }

        public AdenopathyVascularization AdenopathyVascularizationSelectedItem
        {
            get => _adenopathyVascularizationSelectedItem;
            set
            {
                if (_adenopathyVascularizationSelectedItem != value)
                {
                    _adenopathyVascularizationSelectedItem = value;
                    RaisePropertyChanged(nameof(AdenopathyVascularizationSelectedItem));
                }
            }
        }

        /// <summary>
        /// Each dimension setter calls CalculateVolume after raising its own change, so Volume
        /// follows the latest three values. Assigning an unchanged value skips the recompute.
        /// </summary>
        public decimal? Width
        {
            get => _width;
            set
            {
                if (_width != value)
                {
                    _width = value;
                    RaisePropertyChanged(nameof(Width));
                    // Runs after the Width notification, so the Volume notification comes second.
                    CalculateVolume();
                }
            }
        }

        public decimal? Height
        {
            get => _height;
            set
            {
                if (_height != value)
                {
                    _height = value;
                    RaisePropertyChanged(nameof(Height));
                    CalculateVolume();
                }
            }
        }

        /// <summary>
        /// The third input to the volume. The three dimension setters are the only callers of
        /// CalculateVolume.
        /// </summary>
        public decimal? CraniocaudalDiameter
        {
            get => _craniocaudalDiameter;
            set
            {
                if (_craniocaudalDiameter != value)
                {
                    _craniocaudalDiameter = value;
                    RaisePropertyChanged(nameof(CraniocaudalDiameter));
                    CalculateVolume();
                }
            }
        }

        /// <summary>
        /// The setter is public, but the next change to any dimension overwrites a value set here.
        /// </summary>
        public decimal? Volume
        {
            get => _volume;
            set
            {
                if (_volume != value)
                {
                    _volume = value;
                    RaisePropertyChanged(nameof(Volume));
                }
            }
        }

        /// <summary>
        /// Stored as it is typed. A blank field is saved as 0.
        /// </summary>
        public decimal? StrainRatio
        {
            get => _strainRatio;
            set
            {
                if (_strainRatio != value)
                {
                    _strainRatio = value;
                    RaisePropertyChanged(nameof(StrainRatio));
                }
            }
        }

        /// <summary>
        /// Same ellipsoid estimate as for a lobe (width × height × craniocaudal diameter × 0.5234,
        /// rounded to 2 places); a missing dimension counts as 0 and gives a volume of 0.
        /// </summary>
        private void CalculateVolume()
        {
            // GetValueOrDefault passes 0 for a blank dimension, so the calculator always gets
            // three numbers. Example: width 10, height 8 and a blank diameter call it with (10, 8,
            // 0).
            Volume = ThyroidLobeVolumeCalculator.Calculate(
                Width.GetValueOrDefault(),
                Height.GetValueOrDefault(),
                CraniocaudalDiameter.GetValueOrDefault());
        }

        /// <summary>
        /// Reads the two navigation parameters, builds the title, loads the lists, and then
        /// restores the values. The selection lookups need the lists to be filled, and each
        /// restored dimension reruns CalculateVolume.
        /// </summary>
        internal override async Task InitializeAsync(NavigationParameters parameters)
        {
            // Both are required: the nodule is one of _echography.Nodules, edited in place.
            _echography = (Echography)parameters["echography"];
            // If the parameter is missing or holds another type, this cast or the side check below
            // throws before anything is loaded.
            _echographyNodule = (EchographyNodule)parameters["echographyNodule"];

            // Any side value other than Right is treated as left, both for the title and for the
            // topography filter.
            bool isRightNodule = _echographyNodule.NoduleSide == (int)NoduleSide.Right;

            // Example: a right nodule numbered 3 gets the right-lobe title text, a space, and "3".
            Title = string.Format("{0} {1}",
                isRightNodule ? TextResource.EchoRightFpl_Title : TextResource.EchoLeftFpl_Title,
                _echographyNodule.Number);

            // The lists are loaded before the stored ids are matched against them below. Both lobes'
            // topographies share one table: the right ones have ids up to the right isthmus
            // (198-205), the left ones above it (206-213). Only the nodule's own side is offered.
            List<Topography> topographies = await _databaseRepository.GetComboDataAsync<Topography>();
            // Compared against the right isthmus id. A right nodule gets every id up to and
            // including it, and a left nodule only the ids strictly above it.
            Topographies = topographies
                .Where(t => isRightNodule ? t.Id <= TopographyData.Istm_dreapta : t.Id > TopographyData.Istm_dreapta)
                .ToList();

            // Each list is awaited in turn, so the repository reads run one after another and not
            // together.
            NoduleSolidOmogens = await _databaseRepository.GetComboDataAsync<NoduleSolidOmogen>();
            NoduleSolidNeomogens = await _databaseRepository.GetComboDataAsync<NoduleSolidNeomogen>();
            NoduleTransonics = await _databaseRepository.GetComboDataAsync<NoduleTransonic>();
            RealTimeElastographies = await _databaseRepository.GetComboDataAsync<RealTimeElastography>();
            PeripheralContours = await _databaseRepository.GetComboDataAsync<PeripheralContour>();
            NoduleForms = await _databaseRepository.GetComboDataAsync<NoduleForm>();
            PosteriorFeatures = await _databaseRepository.GetComboDataAsync<PosteriorFeature>();
            DopplerVascularizationNodules = await _databaseRepository.GetComboDataAsync<DopplerVascularizationNodule>();
            // Here the left-hand name is the property and the generic argument is the type.
            NoduleMicrocalicifications = await _databaseRepository.GetComboDataAsync<NoduleMicrocalicifications>();
            ArhitectonicDisorganizationTumors = await _databaseRepository.GetComboDataAsync<ArhitectonicDisorganizationTumor>();
            LocoregionalAdenopathies = await _databaseRepository.GetComboDataAsync<LocoregionalAdenopathy>();
            NoduleLocalizations = await _databaseRepository.GetComboDataAsync<NoduleLocalization>();
            AdenopathyEcoStructures = await _databaseRepository.GetComboDataAsync<AdenopathyEcoStructure>();
            AdenopathyCountours = await _databaseRepository.GetComboDataAsync<AdenopathyCountour>();
            AdenopathyVascularizations = await _databaseRepository.GetComboDataAsync<AdenopathyVascularization>();

            // Only positive stored values are shown, so the 0 that NavigateToNextPageAsync writes
            // for a blank field comes back as blank. Each assignment also recomputes Volume. If
            // all three stored dimensions are 0, no setter runs and Volume stays null.
            if (_echographyNodule.NoduleWidth > 0)
            {
                Width = _echographyNodule.NoduleWidth;
            }

            if (_echographyNodule.NoduleHeight > 0)
            {
                Height = _echographyNodule.NoduleHeight;
            }

            if (_echographyNodule.NoduleCraniocaudalDiameter > 0)
            {
                CraniocaudalDiameter = _echographyNodule.NoduleCraniocaudalDiameter;
            }

            // Same rule as the dimensions: a stored value of 0 or less stays blank, and no
            // recompute follows.
            if (_echographyNodule.StrainRatio > 0)
            {
                StrainRatio = _echographyNodule.StrainRatio;
            }

            // FirstOrDefault gives null when the stored id matches no option, for example 0 for a
            // choice never made, and that leaves the picker empty.
            TopographySelectedItem = Topographies
                .FirstOrDefault(e => e.Id == _echographyNodule.TopographyId);

            NoduleSolidOmogenSelectedItem = NoduleSolidOmogens
                .FirstOrDefault(e => e.Id == _echographyNodule.NoduleSolidOmogenId);

            NoduleSolidNeomogenSelectedItem = NoduleSolidNeomogens
                .FirstOrDefault(e => e.Id == _echographyNodule.NoduleSolidNeomogenId);

            NoduleTransonicSelectedItem = NoduleTransonics
                .FirstOrDefault(e => e.Id == _echographyNodule.NoduleTransonicId);

            // Reads RealTimeElestographyId, which is the model property's own spelling.
            RealTimeElastographySelectedItem = RealTimeElastographies
                .FirstOrDefault(e => e.Id == _echographyNodule.RealTimeElestographyId);

            PeripheralContourSelectedItem = PeripheralContours
                .FirstOrDefault(e => e.Id == _echographyNodule.PeripheralContourId);

            NoduleFormSelectedItem = NoduleForms
                .FirstOrDefault(e => e.Id == _echographyNodule.NoduleFormId);

            PosteriorFeatureSelectedItem = PosteriorFeatures
                .FirstOrDefault(e => e.Id == _echographyNodule.PosteriorFeatureId);

            DopplerVascularizationNoduleSelectedItem = DopplerVascularizationNodules
                .FirstOrDefault(e => e.Id == _echographyNodule.DopplerVascularizationNoduleId);

            // Here the name refers to the property, the loaded list, and not to the type.
            NoduleMicrocalicificationsSelectedItem = NoduleMicrocalicifications
                .FirstOrDefault(e => e.Id == _echographyNodule.NoduleMicrocalicificationsId);

            ArhitectonicDisorganizationTumorSelectedItem = ArhitectonicDisorganizationTumors
                .FirstOrDefault(e => e.Id == _echographyNodule.ArhitectonicDisorganizationTumorId);

            LocoregionalAdenopathySelectedItem = LocoregionalAdenopathies
                .FirstOrDefault(e => e.Id == _echographyNodule.LocoregionalAdenopathyId);

            NoduleLocalizationSelectedItem = NoduleLocalizations
                .FirstOrDefault(e => e.Id == _echographyNodule.NoduleLocalizationId);

            AdenopathyEcoStructureSelectedItem = AdenopathyEcoStructures
                .FirstOrDefault(e => e.Id == _echographyNodule.AdenopathyEcoStructureId);

            AdenopathyCountourSelectedItem = AdenopathyCountours
                .FirstOrDefault(e => e.Id == _echographyNodule.AdenopathyCountourId);

            AdenopathyVascularizationSelectedItem = AdenopathyVascularizations
                .FirstOrDefault(e => e.Id == _echographyNodule.AdenopathyVascularizationId);
        }

        /// <summary>
        /// Built on first access and cached in _nextCommand, so every read returns the same command
        /// instance. Each run awaits NavigateToNextPageAsync.
        /// </summary>
        public AsyncTapCommand NextCommand =>
                   this._nextCommand ??
                   (this._nextCommand = new AsyncTapCommand(
                                            async () => { await this.NavigateToNextPageAsync(); }, 1000));

        /// <summary>
        /// Copies the form back onto the nodule and then picks the next page. It relies on both
        /// fields that InitializeAsync sets.
        /// </summary>
        private async Task NavigateToNextPageAsync()
        {
            // A blank number becomes 0, which is the same value InitializeAsync treats as not
            // entered. Volume is stored as computed, or as 0 if no dimension was ever set.
            _echographyNodule.NoduleWidth = Width.GetValueOrDefault();
            _echographyNodule.NoduleHeight = Height.GetValueOrDefault();
            _echographyNodule.NoduleCraniocaudalDiameter = CraniocaudalDiameter.GetValueOrDefault();
            _echographyNodule.NoduleVolume = Volume.GetValueOrDefault();
            _echographyNodule.StrainRatio = StrainRatio.GetValueOrDefault();

            // A missing choice is stored as id 0. On the next load, FirstOrDefault finds an option
            // for it only if a table holds an item whose Id is 0.
            _echographyNodule.TopographyId = TopographySelectedItem != null ? TopographySelectedItem.Id : 0;
            _echographyNodule.NoduleSolidOmogenId = NoduleSolidOmogenSelectedItem != null ? NoduleSolidOmogenSelectedItem.Id : 0;
            _echographyNodule.NoduleSolidNeomogenId = NoduleSolidNeomogenSelectedItem != null ? NoduleSolidNeomogenSelectedItem.Id : 0;
            _echographyNodule.NoduleTransonicId = NoduleTransonicSelectedItem != null ? NoduleTransonicSelectedItem.Id : 0;
            _echographyNodule.RealTimeElestographyId = RealTimeElastographySelectedItem != null ? RealTimeElastographySelectedItem.Id : 0;
            _echographyNodule.PeripheralContourId = PeripheralContourSelectedItem != null ? PeripheralContourSelectedItem.Id : 0;
            _echographyNodule.NoduleFormId = NoduleFormSelectedItem != null ? NoduleFormSelectedItem.Id : 0;
            _echographyNodule.PosteriorFeatureId = PosteriorFeatureSelectedItem != null ? PosteriorFeatureSelectedItem.Id : 0;
            _echographyNodule.DopplerVascularizationNoduleId = DopplerVascularizationNoduleSelectedItem != null ? DopplerVascularizationNoduleSelectedItem.Id : 0;
            _echographyNodule.NoduleMicrocalicificationsId = NoduleMicrocalicificationsSelectedItem != null ? NoduleMicrocalicificationsSelectedItem.Id : 0;
            _echographyNodule.ArhitectonicDisorganizationTumorId = ArhitectonicDisorganizationTumorSelectedItem != null ? ArhitectonicDisorganizationTumorSelectedItem.Id : 0;
            _echographyNodule.LocoregionalAdenopathyId = LocoregionalAdenopathySelectedItem != null ? LocoregionalAdenopathySelectedItem.Id : 0;
            _echographyNodule.NoduleLocalizationId = NoduleLocalizationSelectedItem != null ? NoduleLocalizationSelectedItem.Id : 0;
            _echographyNodule.AdenopathyEcoStructureId = AdenopathyEcoStructureSelectedItem != null ? AdenopathyEcoStructureSelectedItem.Id : 0;
            _echographyNodule.AdenopathyCountourId = AdenopathyCountourSelectedItem != null ? AdenopathyCountourSelectedItem.Id : 0;
            _echographyNodule.AdenopathyVascularizationId = AdenopathyVascularizationSelectedItem != null ? AdenopathyVascularizationSelectedItem.Id : 0;

            // The exam always goes along. The nodule key is added only when another nodule
            // follows.
            NavigationParameters navigationParameters = new NavigationParameters
            {
                { "echography", _echography }
            };

            EchographyNodule nextNodule = FindNextEchographyNodule();

            // Each nodule gets its own page; after the last one the flow goes on to the isthmus.
            if (nextNodule != null)
            {
                // The key must match the one InitializeAsync reads, "echographyNodule", or the
                // next page's cast gets nothing.
                navigationParameters.Add("echographyNodule", nextNodule);
                // Another instance of this same page, set up with the next nodule and the same
                // exam object.
                await NavigationService.PushAsync<EchoFplPage>(navigationParameters);
            }
            else
            {
                // Reached after the last nodule in the order that FindNextEchographyNodule builds.
                await NavigationService.PushAsync<EchoThyroidIsthmusPage>(navigationParameters);
            }
        }

        /// <summary>
        /// Same order as the nodule map uses for the first page: right lobe nodules first, lowest
        /// number first, then the left lobe's. Returns the one after the current nodule, or null
        /// after the last.
        /// </summary>
        private EchographyNodule FindNextEchographyNodule()
        {
            // Right nodules sorted by Number come first, then left nodules sorted by Number. A
            // nodule with any other side value is not in this list. Example: right 1, right 2 and
            // left 1 give the order R1, R2, L1, so from R2 the next is L1.
            List<EchographyNodule> orderedNodules = _echography.Nodules.Where(n => n.NoduleSide == (int)NoduleSide.Right).OrderBy(n => n.Number)
                .Concat(_echography.Nodules.Where(n => n.NoduleSide == (int)NoduleSide.Left).OrderBy(n => n.Number))
                .ToList();

            // IndexOf matches through Equals, so the current nodule has to be found among
            // _echography.Nodules.
            int currentIndex = orderedNodules.IndexOf(_echographyNodule);

            // ElementAtOrDefault returns null past the end. From L1 at index 2, index 3 gives
            // null, and the caller goes to the isthmus page.
            return orderedNodules.ElementAtOrDefault(currentIndex + 1);
        }
    }
}
