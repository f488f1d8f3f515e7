/*
 * Collects the first step of an echography: patient, date, weight, height, waist, Imc, and two
 * pick lists, each paired with a free-text description. InitializeAsync takes a "patient" and an
 * optional "echography" from the navigation parameters and loads both pick lists from the
 * repository. It then either sets the date to now or restores every field from the echography it
 * was given. Weight and Height recompute Imc, and picking a list item appends its Name to the
 * matching description. NextCommand writes every field into one Echography, creating it if none
 * was passed, and pushes EchoRightThyroidLobePage with it under "echography".
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using garbeRex.Thyroid.Helpers;
using garbeRex.Thyroid.Models;
using garbeRex.Thyroid.Repository;
using garbeRex.Thyroid.Repository.Models;
using garbeRex.Thyroid.Repository.Models.Biometric;
using garbeRex.Thyroid.Repository.Models.ComboData;
using garbeRex.Thyroid.Services;
using garbeRex.Thyroid.Views;
using garbeRex.Shared.Commands;

namespace garbeRex.Thyroid.ViewModels
{
    public class EchoPersonalDataPageViewModel : ViewModelBase
    {
        private readonly IDatabaseRepository _databaseRepository;
        private readonly IDateTimeProvider _dateTimeProvider;
        /// <summary>
        /// Null until InitializeAsync receives an existing echography or NavigateToNextPageAsync
        /// creates one. The same object is then reused, so pressing Next again after returning to
        /// this page updates it rather than creating a second one.
        /// </summary>
        private Echography _echography;
        private Patient _patient;
        private System.DateTime _echographyDate;
        /// <summary>
        /// Nullable so that an empty field differs from zero. Null is saved as 0, and
        /// InitializeAsync restores only values above 0, so a stored 0 reappears as an empty field.
        /// </summary>
        private decimal? _weight;
        private decimal? _waist;
        private decimal? _height;
        private decimal? _imc;
        private List<PersonalPatologicHistory> _personalPatologicHistories;
        private List<ClinicalExam> _clinicalExams;
        private string _patologicHistoryDescription;
        private string _clinicalExamDescription;
        private ClinicalExam _clinicalExamSelectedItem;
        private PersonalPatologicHistory _personalPatologicHistorySelectedItem;
        private AsyncTapCommand _nextCommand;

        /// <summary>
        /// Dependencies come from the global TinyIoC container, not from constructor arguments.
        /// </summary>
        public EchoPersonalDataPageViewModel()
        {
            this._databaseRepository = TinyIoC.TinyIoCContainer.Current
                .Resolve<IDatabaseRepository>();
            _dateTimeProvider = TinyIoC.TinyIoCContainer.Current
                .Resolve<IDateTimeProvider>();
        }

        public Patient Patient
        {
            get => _patient;
            set
            {
                _patient = value;
                this.RaisePropertyChanged("Patient");
            }
        }

        public System.DateTime EchographyDate
        {
            get => _echographyDate;
            set
            {
                _echographyDate = value;
                this.RaisePropertyChanged("EchographyDate");
            }
        }

        public decimal? Weight
        {
            get => _weight;
            set
            {
                // Skips the change notification and the Imc recalculation when a binding writes
                // back the same value.
                if (_weight != value)
                {
                    _weight = value;
                    this.RaisePropertyChanged("Weight");
                    this.CalculateImc();
                }
            }
        }

        public decimal? Waist
        {
            get => _waist;
            set
            {
                if (_waist != value)
                {
                    _waist = value;
                    this.RaisePropertyChanged("Waist");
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
                    this.RaisePropertyChanged("Height");
                    this.CalculateImc();
                }
            }
        }

        /// <summary>
        /// Has no equality check and is overwritten each time Weight or Height changes, so a value
        /// typed in directly lasts only until the next edit of either field.
        /// </summary>
        public decimal? Imc
        {
            get => _imc;
            set
            {
                _imc = value;
                this.RaisePropertyChanged("Imc");
            }
        }

        public List<PersonalPatologicHistory> PersonalPatologicHistories
        {
            get => _personalPatologicHistories;
            set
            {
                _personalPatologicHistories = value;
                this.RaisePropertyChanged("PersonalPatologicHistories");
            }
        }

        public List<ClinicalExam> ClinicalExams
        {
            get => _clinicalExams;
            set
            {
                _clinicalExams = value;
                this.RaisePropertyChanged("ClinicalExams");
            }
        }

        public string PatologicHistoryDescription
        {
            get => _patologicHistoryDescription;
            set
            {
                _patologicHistoryDescription = value;
                this.RaisePropertyChanged("PatologicHistoryDescription");
            }
        }

        public string ClinicalExamDescription
        {
            get => _clinicalExamDescription;
            set
            {
                _clinicalExamDescription = value;
                this.RaisePropertyChanged("ClinicalExamDescription");
            }
        }

        public ClinicalExam ClinicalExamSelectedItem
        {
            get => _clinicalExamSelectedItem;
            set
            {
                _clinicalExamSelectedItem = value;
                this.RaisePropertyChanged("ClinicalExamSelectedItem");

                // Appends only when the picked item's Id differs from the one stored on the loaded
                // echography. This stops the restore in InitializeAsync from adding the saved
                // item's name a second time to text it has already restored. Example: with the
                // description "A", picking an item named "B" gives "A", a new line, then "B"; a
                // blank description is replaced by "B".
                if (_clinicalExamSelectedItem!=null &&
                    (_echography == null ||
                    (_echography != null && _echography.ClinicalExamId != _clinicalExamSelectedItem.Id)))
                {
                    if (string.IsNullOrWhiteSpace(ClinicalExamDescription))
                    {
                        ClinicalExamDescription = _clinicalExamSelectedItem.Name;
                    }
                    else
                    {
                        ClinicalExamDescription += System.Environment.NewLine + _clinicalExamSelectedItem.Name;
                    }
                }
            }
        }

        public PersonalPatologicHistory PersonalPatologicHistorySelectedItem
        {
            get => _personalPatologicHistorySelectedItem;
            set
            {
                _personalPatologicHistorySelectedItem = value;
                this.RaisePropertyChanged("PersonalPatologicHistorySelectedItem");

                // Follows the same append rule as ClinicalExamSelectedItem, using
                // PersonalPatologicHistoryId and PatologicHistoryDescription.
                if (_personalPatologicHistorySelectedItem != null &&
                    (_echography == null ||
                    (_echography != null && _echography.PersonalPatologicHistoryId != _personalPatologicHistorySelectedItem.Id)))
                {
                    if (string.IsNullOrWhiteSpace(PatologicHistoryDescription))
                    {
                        PatologicHistoryDescription = _personalPatologicHistorySelectedItem.Name;
                    }
                    else
                    {
                        PatologicHistoryDescription += System.Environment.NewLine + _personalPatologicHistorySelectedItem.Name;
                    }
                }
            }
        }

        /// <summary>
        /// Needs both Height and Weight. If either is missing, Imc is set to null, which clears any
        /// value restored from the echography.
        /// </summary>
        private void CalculateImc()
        {
            if (Height.HasValue && Weight.HasValue)
            {
                Imc = ImcCalculator.Calculate((decimal)Height, (decimal)Weight);
            }
            else
            {
                Imc = null;
            }
        }

        /// <summary>
        /// Expects "patient" in the parameters; "echography" is optional and means an existing
        /// record is being edited.
        /// </summary>
        internal override async Task InitializeAsync(NavigationParameters parameters)
        {
            Patient = (Patient)parameters["patient"];

            if (parameters.ContainsKey("echography"))
            {
                _echography = (Echography)parameters["echography"];
            }

            // Both lists must be loaded before the restore below, because the selected items are
            // looked up in them.
            this.PersonalPatologicHistories =
                await this._databaseRepository.GetComboDataAsync<PersonalPatologicHistory>();
            this.ClinicalExams = 
                await this._databaseRepository.GetComboDataAsync<ClinicalExam>();

            if (_echography == null)
            {
                // A new echography defaults to the current time from the injected provider.
                EchographyDate = _dateTimeProvider.Now;
            }
            else
            {
                EchographyDate = _echography.EchographyDate;

                // Zero or negative stored values count as "not entered" and leave the field empty.
                if (_echography.Weight>0)
                {
                    Weight = _echography.Weight;
                }

                // Weight is set first and Imc becomes null because Height is still empty. Setting
                // Height then computes Imc from the two values.
                if (_echography.Height > 0)
                {
                    Height = _echography.Height;
                }

                if (_echography.Waist > 0)
                {
                    Waist = _echography.Waist;
                }

                // Runs after Weight and Height, so a stored positive Imc replaces the value just
                // computed from them.
                if (_echography.Imc > 0)
                {
                    Imc = _echography.Imc;
                }

                // Descriptions are restored before the selections. Because the restored Ids match
                // the echography's Ids, the selection setters do not append to this text.
                // FirstOrDefault yields null for Id 0 or an unknown Id, and null also skips the
                // append.
                PatologicHistoryDescription = _echography.PersonalPatologicHistoryText;
                ClinicalExamDescription = _echography.ClinicalExamText;

                PersonalPatologicHistorySelectedItem = PersonalPatologicHistories
                    .FirstOrDefault(ecd => ecd.Id == _echography.PersonalPatologicHistoryId);

                ClinicalExamSelectedItem = ClinicalExams
                    .FirstOrDefault(ecd => ecd.Id == _echography.ClinicalExamId);
            }
        }

        /// <summary>
        /// Created once on first use.
        /// </summary>
        public AsyncTapCommand NextCommand =>
                   this._nextCommand ??
                   (this._nextCommand = new AsyncTapCommand(
                                            async () => { await this.NavigateToNextPageAsync(); }, 1000));

        /// <summary>
        /// Dereferences Patient, so InitializeAsync must have run first. A new Echography starts
        /// with an empty Nodules list.
        /// </summary>
        private async Task NavigateToNextPageAsync()
        {
            if (_echography == null)
            {
                _echography = new Echography();
                _echography.Nodules=new List<EchographyNodule>();
            }

            _echography.PatientId = Patient.Id;
            _echography.Patient = Patient;
            _echography.EchographyDate = EchographyDate;
            // Empty measurements are stored as 0.
            _echography.Weight = Weight.GetValueOrDefault();
            _echography.Height = Height.GetValueOrDefault();
            _echography.Waist = Waist.GetValueOrDefault();
            _echography.Imc = Imc.GetValueOrDefault();

            _echography.PersonalPatologicHistoryText = PatologicHistoryDescription;
            // A missing selection is stored as Id 0. InitializeAsync later matches no item for
            // that Id, so the field reloads as unselected.
            _echography.PersonalPatologicHistoryId = 
                        PersonalPatologicHistorySelectedItem != null ? 
                         PersonalPatologicHistorySelectedItem.Id : 0;
                
            _echography.ClinicalExamText = ClinicalExamDescription;
            _echography.ClinicalExamId = 
                        ClinicalExamSelectedItem != null ? 
                        ClinicalExamSelectedItem.Id : 0;

            // The next page reads the record under the key "echography".
            var navigationParameters = new NavigationParameters();
            navigationParameters.Add("echography", _echography);

            await NavigationService.PushAsync<EchoRightThyroidLobePage>(navigationParameters);
        }
    }
}
