/*
 * Defines the lookup data used to fill pick lists: a container with one list per category, and a
 * small base row of Id, Value and Name that every category type inherits. Each empty subclass
 * exists only to give a category its own type and, through the Table attribute, its own SQLite
 * table, so the same three columns repeat across twenty-five tables. Echography and
 * EchographyNodule store the chosen entries by integer Id and keep the matching objects in
 * properties that are not written to the database.
 */
using SQLite;
using System.Collections.Generic;

namespace garbeRex.Thyroid.Repository.Models.ComboData
{
    /// <summary>
    /// Plain holder with no table of its own; it is filled list by list and then handed on, for
    /// instance to ComboDataFormatter, which walks all of its lists.
    /// </summary>
    public class ComboData
    {
        /// <summary>
        /// Every list starts empty rather than null, so code that iterates them, like the
        /// formatter's loops, works on a fresh instance before any data is loaded.
        /// </summary>
        public ComboData()
        {
            EchoDensity = new List<EchoDensity>();
            EchoStructure = new List<EchoStructure>();
            EchoDopplerColor = new List<EchoDopplerColor>();
            EchoPowerDoppler = new List<EchoPowerDoppler>();
            IsthmusPatologic = new List<IsthmusPatologic>();
            NoduleSolidOmogen = new List<NoduleSolidOmogen>();
            NoduleSolidNeomogen = new List<NoduleSolidNeomogen>();
            NoduleTransonic = new List<NoduleTransonic>();
            PeripheralContour = new List<PeripheralContour>();
            NoduleForm = new List<NoduleForm>();
            DopplerVascularizationNodule = new List<DopplerVascularizationNodule>();
            NoduleMicrocalicifications = new List<NoduleMicrocalicifications>();
            ArhitectonicDisorganizationTumor = new List<ArhitectonicDisorganizationTumor>();
            LocoregionalAdenopathy = new List<LocoregionalAdenopathy>();
            NoduleLocalization = new List<NoduleLocalization>();
            AdenopathyEcoStructure = new List<AdenopathyEcoStructure>();
            AdenopathyCountour = new List<AdenopathyCountour>();
            AdenopathyVascularization = new List<AdenopathyVascularization>();
            PersonalPatologicHistory = new List<PersonalPatologicHistory>();
            ClinicalExam = new List<ClinicalExam>();
            HistopathologicalBethesda = new List<HistopathologicalBethesda>();
            Histopathologic = new List<Histopathologic>();
            RealTimeElastography = new List<RealTimeElastography>();
            PosteriorFeature = new List<PosteriorFeature>();
            Topography = new List<Topography>();
        }

        /// <summary>
        /// Setters are public, so a caller can replace a list wholesale; the constructor's non-null
        /// guarantee holds only until then.
        /// </summary>
        public List<EchoDensity> EchoDensity { get; set; }

        public List<EchoStructure> EchoStructure { get; set; }

        public List<EchoDopplerColor> EchoDopplerColor { get; set; }

        public List<EchoPowerDoppler> EchoPowerDoppler { get; set; }

        public List<IsthmusPatologic> IsthmusPatologic { get; set; }

        public List<NoduleSolidOmogen> NoduleSolidOmogen { get; set; }

        public List<NoduleSolidNeomogen> NoduleSolidNeomogen { get; set; }

        public List<NoduleTransonic> NoduleTransonic { get; set; }

        public List<PeripheralContour> PeripheralContour { get; set; }

        public List<NoduleForm> NoduleForm { get; set; }

        public List<DopplerVascularizationNodule> DopplerVascularizationNodule { get; set; }

        public List<NoduleMicrocalicifications> NoduleMicrocalicifications { get; set; }

        public List<ArhitectonicDisorganizationTumor> ArhitectonicDisorganizationTumor { get; set; }

        public List<LocoregionalAdenopathy> LocoregionalAdenopathy { get; set; }

        public List<NoduleLocalization> NoduleLocalization { get; set; }

        public List<AdenopathyEcoStructure> AdenopathyEcoStructure { get; set; }

        public List<AdenopathyCountour> AdenopathyCountour { get; set; }

        public List<AdenopathyVascularization> AdenopathyVascularization { get; set; }

        public List<PersonalPatologicHistory> PersonalPatologicHistory { get; set; }

        public List<ClinicalExam> ClinicalExam { get; set; }

        public List<HistopathologicalBethesda> HistopathologicalBethesda { get; set; }

        public List<Histopathologic> Histopathologic { get; set; }

        public List<RealTimeElastography> RealTimeElastography { get; set; }

        public List<PosteriorFeature> PosteriorFeature { get; set; }

        public List<Topography> Topography { get; set; }
    }

    /// <summary>
    /// Abstract, so it is never a table itself; only the subclasses carry a Table attribute.
    /// </summary>
    public abstract class ComboModelBase
    {
        /// <summary>
        /// Primary key without AutoIncrement, so Id is whatever the inserted row supplies, and
        /// SQLite rejects a second row with the same Id in one table. These values are what the Id
        /// columns on echographies and nodules refer to.
        /// </summary>
        [PrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Value and Name are separate columns: the formatter rewrites only Name, so Value keeps
        /// its stored text.
        /// </summary>
        public string Value { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// Table names match the class names exactly. Renaming a class leaves the attribute pointing at
    /// the old table, while changing the attribute moves the type to a different table.
    /// </summary>
    [Table("IsthmusPatologic")]
    public class IsthmusPatologic : ComboModelBase { }

    [Table("EchoDopplerColor")]
    public class EchoDopplerColor : ComboModelBase { }

    [Table("EchoDensity")]
    public class EchoDensity : ComboModelBase { }

    [Table("EchoStructure")]
    public class EchoStructure : ComboModelBase { }

    [Table("EchoPowerDoppler")]
    public class EchoPowerDoppler : ComboModelBase { }

    [Table("NoduleSolidOmogen")]
    public class NoduleSolidOmogen : ComboModelBase { }

    [Table("NoduleSolidNeomogen")]
    public class NoduleSolidNeomogen : ComboModelBase { }

    [Table("NoduleTransonic")]
    public class NoduleTransonic : ComboModelBase { }

    [Table("PeripheralContour")]
    public class PeripheralContour : ComboModelBase { }

    [Table("NoduleForm")]
    public class NoduleForm : ComboModelBase { }

    [Table("DopplerVascularizationNodule")]
    public class DopplerVascularizationNodule : ComboModelBase { }

    [Table("NoduleMicrocalicifications")]
    public class NoduleMicrocalicifications : ComboModelBase { }

    [Table("ArhitectonicDisorganizationTumor")]
    public class ArhitectonicDisorganizationTumor : ComboModelBase { }

    [Table("LocoregionalAdenopathy")]
    public class LocoregionalAdenopathy : ComboModelBase { }

    [Table("NoduleLocalization")]
    public class NoduleLocalization : ComboModelBase { }

    [Table("AdenopathyEcoStructure")]
    public class AdenopathyEcoStructure : ComboModelBase { }

    [Table("AdenopathyCountour")]
    public class AdenopathyCountour : ComboModelBase { }

    [Table("AdenopathyVascularization")]
    public class AdenopathyVascularization : ComboModelBase { }

    [Table("PersonalPatologicHistory")]
    public class PersonalPatologicHistory : ComboModelBase { }

    [Table("ClinicalExam")]
    public class ClinicalExam : ComboModelBase { }

    [Table("HistopathologicalBethesda")]
    public class HistopathologicalBethesda : ComboModelBase { }

    [Table("Histopathologic")]
    public class Histopathologic : ComboModelBase { }

    [Table("RealTimeElastography")]
    public class RealTimeElastography : ComboModelBase { }

    [Table("PosteriorFeature")]
    public class PosteriorFeature : ComboModelBase { }

    /// <summary>
    /// Topography is the last category here, and it is also the last list built in the ComboData
    /// constructor and walked by the formatter.
    /// </summary>
    [Table("Topography")]
    public class Topography : ComboModelBase { }
}
