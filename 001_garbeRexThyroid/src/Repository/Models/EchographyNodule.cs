/*
 * Maps one nodule of an exam to a row of the EchographyNodules table, linked to its Echographies
 * row by EchographyId. Like Echography, it stores each selected lookup value as an integer Id. The
 * matching combo objects sit in Ignore properties that are not written and must be filled by other
 * code after a load. Sizes and strain ratio are plain decimal columns.
 */
using garbeRex.Thyroid.Repository.Models.ComboData;
using SQLite;

namespace garbeRex.Thyroid.Repository.Models
{
    [Table("EchographyNodules")]
    public class EchographyNodule
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Must be set to the parent Echography's Id, which exists only after that row is inserted.
        /// </summary>
        public int EchographyId { get; set; }

        public int Number { get; set; }

        /// <summary>
        /// Side is kept as a plain int column, unlike the NoduleSide type that the view layer binds
        /// on NodulePartImage.
        /// </summary>
        public int NoduleSide { get; set; }

        public int NoduleSolidOmogenId { get; set; }

        public int NoduleSolidNeomogenId { get; set; }

        public int NoduleTransonicId { get; set; }

        public int TopographyId  { get; set; }

        public int PeripheralContourId { get; set; }

        public decimal NoduleWidth { get; set; }

        public decimal NoduleHeight { get; set; }

        public decimal NoduleCraniocaudalDiameter { get; set; }

        public decimal NoduleVolume { get; set; }

        public int RealTimeElestographyId { get; set; }

        public decimal StrainRatio { get; set; }

        public int NoduleFormId { get; set; }

        public int PosteriorFeatureId { get; set; }

        public int DopplerVascularizationNoduleId { get; set; }

        public int NoduleMicrocalicificationsId { get; set; }

        public int ArhitectonicDisorganizationTumorId { get; set; }

        public int LocoregionalAdenopathyId { get; set; }

        public int NoduleLocalizationId { get; set; }

        public int AdenopathyEcoStructureId { get; set; }

        public int AdenopathyCountourId { get; set; }

        public int AdenopathyVascularizationId { get; set; }

        /// <summary>
        /// None of these objects survive a save and reload; only the Id columns above do, so the
        /// code that assigns them must keep the two in step.
        /// </summary>
        [Ignore]
        public RealTimeElastography RealTimeElastography { get; set; }

        [Ignore]
        public NoduleSolidOmogen NoduleSolidOmogen { get; set; }

        [Ignore]
        public NoduleSolidNeomogen NoduleSolidNeomogen { get; set; }

        [Ignore]
        public NoduleTransonic NoduleTransonic { get; set; }

        [Ignore]
        public Topography Topography { get; set; }

        [Ignore]
        public PeripheralContour PeripheralContour { get; set; }

        [Ignore]
        public NoduleForm NoduleForm { get; set; }

        [Ignore]
        public PosteriorFeature PosteriorFeature { get; set; }

        [Ignore]
        public DopplerVascularizationNodule DopplerVascularizationNodule { get; set; }

        [Ignore]
        public NoduleMicrocalicifications NoduleMicrocalicifications { get; set; }

        [Ignore]
        public ArhitectonicDisorganizationTumor ArhitectonicDisorganizationTumor { get; set; }

        [Ignore]
        public LocoregionalAdenopathy LocoregionalAdenopathy { get; set; }

        [Ignore]
        public NoduleLocalization NoduleLocalization { get; set; }

        [Ignore]
        public AdenopathyEcoStructure AdenopathyEcoStructure { get; set; }

        [Ignore]
        public AdenopathyCountour AdenopathyCountour { get; set; }

        [Ignore]
        public AdenopathyVascularization AdenopathyVascularization { get; set; }
    }
}
