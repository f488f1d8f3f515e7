/*
 * Maps one echography exam to a row of the Echographies table in SQLite. Chosen lookup values are
 * stored as integer Ids. The matching combo objects, the Patient and the Nodules list are marked
 * Ignore, so they are not written and stay empty or null after a load until other code fills them.
 * Nodules live in their own table and point back here through EchographyId. Only IsExpanded raises
 * PropertyChanged, for views that expand and collapse the item.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using garbeRex.Thyroid.Repository.Models.ComboData;

namespace garbeRex.Thyroid.Repository.Models
{
    [Table("Echographies")]
    public class Echography : INotifyPropertyChanged
    {
        public Echography()
        {
            Nodules = new List<EchographyNodule>();
        }

        #region base properties

        /// <summary>
        /// SQLite assigns Id on insert; a new object keeps 0 until then, and nodules need that
        /// value for their EchographyId.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Holds the Patients row Id; the Patient property below is not stored and is set
        /// separately.
        /// </summary>
        public int PatientId { get; set; }

        [Ignore]
        public Patient Patient { get; set; }

        public DateTime EchographyDate { get; set; }

        public decimal Weight { get; set; }

        public decimal Waist { get; set; }

        public decimal Height { get; set; }

        public decimal Imc { get; set; }

        /// <summary>
        /// Each such category is kept twice: as an Id into the lookup table and as a free-text
        /// column beside it.
        /// </summary>
        public int PersonalPatologicHistoryId { get; set; }

        public string PersonalPatologicHistoryText { get; set; }

        public int ClinicalExamId { get; set; }

        public string ClinicalExamText { get; set; }

        [Ignore]
        public PersonalPatologicHistory PersonalPatologicHistory { get; set; }

        [Ignore]
        public ClinicalExam ClinicalExam { get; set; }

        #endregion

        #region right lobe

        public int RightLobeEcoDensityId { get; set; }

        public int RightLobeEcoStructureId { get; set; }

        public decimal RightLobeLength { get; set; }

        public decimal RightLobeWidth { get; set; }

        public int RightLobePowerDopplerId { get; set; }

        public int RightLobeDopplerColorId { get; set; }

        [Ignore]
        public EchoDensity RightEchoDensity { get; set; }

        [Ignore]
        public EchoStructure RightEchoStructure { get; set; }

        [Ignore]
        public EchoPowerDoppler RightEchoPowerDoppler { get; set; }

        [Ignore]
        public EchoDopplerColor RightEchoDopplerColor { get; set; }

        #endregion

        #region left lobe

        public int LeftLobeEcoDensityId { get; set; }

        public int LeftLobeEcoStructureId { get; set; }

        public decimal LeftLobeLength { get; set; }

        public decimal LeftLobeWidth { get; set; }

        public int LeftLobePowerDopplerId { get; set; }

        public int LeftLobeDopplerColorId { get; set; }

        [Ignore]
        public EchoDensity LeftEchoDensity { get; set; }

        [Ignore]
        public EchoStructure LeftEchoStructure { get; set; }

        [Ignore]
        public EchoPowerDoppler LeftEchoPowerDoppler { get; set; }

        [Ignore]
        public EchoDopplerColor LeftEchoDopplerColor { get; set; }

        #endregion

        #region istmus

        /// <summary>
        /// Nullable, so the column can hold NULL and the value can be absent; the non-nullable lobe
        /// sizes above read back as 0 when never set.
        /// </summary>
        public decimal? IsthmusLength { get; set; }

        public decimal? IsthmusThickness { get; set; }

        public int IsthmusPatologicId { get; set; }

        [Ignore]
        public IsthmusPatologic IsthmusPatologic { get; set; }

        #endregion

        #region noduls

        /// <summary>
        /// Not a column. The constructor makes it an empty list, so code can add nodules to a new
        /// exam straight away.
        /// </summary>
        [Ignore]
        public List<EchographyNodule> Nodules { get; set; }

        #endregion

        public decimal RightThickness { get; set; }

        public decimal LeftThickness { get; set; }

        public decimal RightVolume { get; set; }

        public decimal LeftVolume { get; set; }

        public decimal ThyroidVolume { get; set; }

        public string Tirads { get; set; }

        public string DiffuseDisease { get; set; }

        public string Iacob { get; set; }

        public string AcrTirads { get; set; }

        public string EuTirads { get; set; }

        public string UploadEchographicImageFileName { get; set; }

        public decimal? RightCommonCarotidArtery { get; set; }

        public decimal? LeftCommonCarotidArtery { get; set; }

        public int BethesdaResultId { get; set; }

        public int HistoPathologicResultId { get; set; }

        public string UploadHistoPathologicFileName { get; set; }

        #region includes

        [Ignore]
        public HistopathologicalBethesda HistopathologicalBethesda { get; set; }

        [Ignore]
        public Histopathologic Histopathologic { get; set; }

        #endregion

        public string CurrentCulture { get; set; }

        public string PdfName { get; set; }

        /// <summary>
        /// Backing field for IsExpanded; the property is Ignore, so this state lives only in
        /// memory.
        /// </summary>
        private bool _isExpanded;

        [Ignore]
        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                // With no argument, CallerMemberName fills in "IsExpanded", which is the name that
                // bound views listen for.
                RaisePropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The null-conditional call does nothing when no handler is attached.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
