/*
 * Turns a stored Echography record into a PdfDocumentInfo: string-valued parts for the patient,
 * each thyroid lobe, every nodule, the isthmus, the total volume, carotid intima thickness and the
 * scores. Each part pairs localized label text from TextResource with the matching value. Numbers
 * become text through ToString in the current culture, dates are written as dd.MM.yyyy, and unset
 * lookup selections give null through ?.Name. For each nodule the mapper also opens an embedded
 * topography image chosen through TopographyToStringConverter. The result is the input that
 * PdfDocumentBuilder.WithPdfDocumentInfo lays out.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using garbeRex.Thyroid.Converters;
using garbeRex.Thyroid.Repository.Models;
using garbeRex.Thyroid.Translations;

namespace garbeRex.Thyroid.Services.PdfBuilder
{
    public class EchographyToPdfDocumentInfoMapper
    {
        /// <summary>
        /// One converter instance serves every nodule this mapper handles.
        /// </summary>
        private TopographyToStringConverter _topographyToStringConverter = new TopographyToStringConverter();
        /// <summary>
        /// Builds each part independently from the same record. Patient and Nodules must be
        /// non-null, because ToPatientInfo and ToNoduleInfos read them without checks.
        /// </summary>
        public PdfDocumentInfo Map(Echography echography)
        {
            // Builds both the left and right lobe parts; PdfDocumentBuilder later places the right
            // lobe first.
            return new PdfDocumentInfo
            {
                PatientInfo = ToPatientInfo(echography),
                LeftLobeInfo = ToLeftLobeInfo(echography),
                RightLobeInfo = ToRightLobeInfo(echography),
                NoduleInfos = ToNoduleInfos(echography),
                ThyroidIstmusInfo = ToThyroidIstmusInfo(echography),
                ThyroidVolumeInfo = ToThyroidVolumeInfo(echography),
                IntimaThicknessInfo = ToIntimaThicknessInfo(echography),
                ThyroidScoreInfo = ToThyroidScoreInfo(echography)
            };
        }

        /// <summary>
        /// Labels come from TextResource in the current UI language, and values are copied or
        /// formatted from the echography and its patient.
        /// </summary>
        private PatientInfo ToPatientInfo(Echography echography)
        {
            // Sex 0 prints as F and any other value as M. Both dates print as day.month.year, so 7
            // March 1980 becomes 07.03.1980.
            return new PatientInfo
            {
                LastNameLabel = TextResource.LastName,
                FirstNameLabel = TextResource.FirstName,
                WeightLabel = TextResource.Weigth_kg,
                HeightLabel = TextResource.Height_cm,
                PhoneNumberLabel = TextResource.PhoneNumber,
                GenderLabel = TextResource.Gender,
                EchographyDateLabel = TextResource.Date,
                BirthDateLabel = TextResource.BirthDate,
                ClinicalExamLabel = TextResource.EchoPersonalData_ClinicalExam,
                MedicalHistoryLabel = TextResource.EchoPersonalData_MedicalHistory,
                ImcLabel = TextResource.Imc,

                LastName = echography.Patient.LastName,
                FirstName = echography.Patient.FirstName,
                Weight = echography.Weight.ToString(),
                Height = echography.Height.ToString(),
                PhoneNumber = echography.Patient.PhoneNumber,
                Gender = echography.Patient.Sex == 0 ? "F" : "M",
                EchographyDate = echography.EchographyDate.ToString("dd.MM.yyyy"),
                BirthDate = echography.Patient.BirthDate.ToString("dd.MM.yyyy"),
                ClinicalExam = echography.ClinicalExamText,
                MedicalHistory = echography.PersonalPatologicHistoryText,
                Imc = echography.Imc.ToString()
            };
        }

        /// <summary>
        /// Lookup selections (density, structure, both Doppler kinds) become their Name or null.
        /// The sizes go through ToString in the current culture, so the decimal separator follows
        /// the device setting.
        /// </summary>
        private LobeInfo ToLeftLobeInfo(Echography echography)
        {
            // Starts from the shared label set, so both lobes carry the same labels and differ
            // only in their values.
            LobeInfo leftLobeInfo = CreateGenericLobeInfo();
            leftLobeInfo.Echodensity = echography.LeftEchoDensity?.Name;
            leftLobeInfo.Echostructure = echography.LeftEchoStructure?.Name;
            leftLobeInfo.Length = echography.LeftLobeLength.ToString();
            leftLobeInfo.Width = echography.LeftLobeWidth.ToString();
            leftLobeInfo.Thickness = echography.LeftThickness.ToString();
            leftLobeInfo.ColorDoppler = echography.LeftEchoDopplerColor?.Name;
            leftLobeInfo.PowerDoppler = echography.LeftEchoPowerDoppler?.Name;
            return leftLobeInfo;
        }

        /// <summary>
        /// Mirrors ToLeftLobeInfo with the right-side fields.
        /// </summary>
        private LobeInfo ToRightLobeInfo(Echography echography)
        {
            // Same steps as the left lobe, reading the Right* fields.
            LobeInfo rightLobeInfo = CreateGenericLobeInfo();
            rightLobeInfo.Echodensity = echography.RightEchoDensity?.Name;
            rightLobeInfo.Echostructure = echography.RightEchoStructure?.Name;
            rightLobeInfo.Length = echography.RightLobeLength.ToString();
            rightLobeInfo.Width = echography.RightLobeWidth.ToString();
            rightLobeInfo.Thickness = echography.RightThickness.ToString();
            rightLobeInfo.ColorDoppler = echography.RightEchoDopplerColor?.Name;
            rightLobeInfo.PowerDoppler = echography.RightEchoPowerDoppler?.Name;
            return rightLobeInfo;
        }

        /// <summary>
        /// Sets only the labels; the lobe methods fill in the values.
        /// </summary>
        private LobeInfo CreateGenericLobeInfo()
        {
            return new LobeInfo
            {
                EchodensityLabel = TextResource.EchoThyroidLobe_Density,
                EchostructureLabel = TextResource.EchoThyroidLobe_Structure,
                SizesLabel = TextResource.EchoThyroidLobe_Dimensions,
                LengthLabel = TextResource.Length_cm,
                WidthLabel = TextResource.Width_cm,
                ThicknessLabel = TextResource.Thickness_cm,
                ParenchymalVascularityLabel = TextResource.EchoThyroidLobe_DopplerInformations,
                ColorDopplerLabel = TextResource.EchoThyroidLobe_DopplerColorTitle,
                PowerDopplerLabel = TextResource.EchoThyroidLobe_PowerDopplerTitle
            };
        }

        /// <summary>
        /// Keeps the record's nodule order and maps both sides together; PdfDocumentBuilder splits
        /// them by NoduleSide later. An empty Nodules collection gives an empty list.
        /// </summary>
        private IEnumerable<NoduleInfo> ToNoduleInfos(Echography echography)
        {
            var noduleInfos = new List<NoduleInfo>();
            foreach(var item in echography.Nodules)
            {
                noduleInfos.Add(ToNoduleInfo(item));
            }

            return noduleInfos;
        }

        private NoduleInfo ToNoduleInfo(EchographyNodule echographyNodule)
        {
            // NoduleSide is converted between the repository enum and Models.NoduleSide by numeric
            // value, so the two enums must keep matching values.
            var nodeInfo = new NoduleInfo
            {
                NoduleSide = (Models.NoduleSide)echographyNodule.NoduleSide,
                PathologicalLesionsLabel = TextResource.PathologicalLesions,
                NoduleSolidHomogeneousLabel = TextResource.EchoFpl_NoduleSolidHomogeneousTitle,
                NoduleSolidInhomogeneousLabel = TextResource.EchoFpl_NoduleSolidInhomogeneousTitle,
                NoduleTransonicLabel = TextResource.EchoFpl_NoduleTransonicTitle,
                DimensionsLabel = TextResource.EchoFpl_Dimensions,
                WidthLabel = TextResource.Width_cm,
                HeightLabel = TextResource.Height_cm,
                CraniocaudalDiameterLabel = TextResource.EchoFpl_CraniocaudalDiameter,
                VolumeLabel = TextResource.Volume_cm3,
                StrainRatioRagoLabel = TextResource.StrainRatio_Rago,
                StrainRatioLabel = TextResource.StrainRatio,
                PeripheralContourLabel = TextResource.EchoFpl_PeripheralContourTitle,
                NoduleFormLabel = TextResource.EchoFpl_NoduleFormTitle,
                PosteriorFeatureLabel = TextResource.EchoFpl_PosteriorFeatureTitle,
                DopplerVascularizationLabel = TextResource.EchoFpl_DopplerVascularizationTitle,
                NoduleMicrocalicificationsLabel = TextResource.EchoFpl_NoduleMicrocalicificationsTitle,
                TumorArchitecturalDisorganizationLabel = TextResource.EchoFpl_TumorArchitecturalDisorganizationTitle,
                LocoregionalAdenopathyLabel = TextResource.EchoFpl_LocoregionalAdenopathyTitle,
                NoduleLocalizationLabel = TextResource.EchoFpl_NoduleLocalizationTitle,
                AdenopathyEcostructureLabel = TextResource.EchoFpl_AdenopathyEcostructureTitle,
                AdenopathyCountourLabel = TextResource.EchoFpl_AdenopathyCountourTitle,
                AdenopathyVascularizationLabel = TextResource.EchoFpl_AdenopathyVascularizationTitle
            };

            // The converter output is used as the name of an embedded asset under
            // garbeRex.Thyroid.Assets, and the image is read from the stream.
            var topographyResultString = _topographyToStringConverter.Convert(echographyNodule.Topography, typeof(string), null, null);
            // The resource name is this prefix followed by the converter output. If no embedded
            // resource has that name the stream is null, and PdfDocumentBuilder then leaves the
            // nodule's image cell blank.
            var topographyImageStream = typeof(App).GetTypeInfo().Assembly.GetManifestResourceStream("garbeRex.Thyroid.Assets." + topographyResultString);
            // Topography.Name is read without a null check, so every nodule needs a topography.
            nodeInfo.Topography = echographyNodule.Topography.Name;
            // The stream stays open here; PdfDocumentBuilder reads it when it builds the
            // topography image cell.
            nodeInfo.TopographyImageStream = topographyImageStream;

            // Each lesion-type and feature selection below gives its Name, or null when unset.
            nodeInfo.NoduleSolidHomogeneous = echographyNodule.NoduleSolidOmogen?.Name;
            nodeInfo.NoduleSolidInhomogeneous = echographyNodule.NoduleSolidNeomogen?.Name;
            nodeInfo.NoduleTransonic = echographyNodule.NoduleTransonic?.Name;
            // Nodule sizes, volume and strain ratio go through ToString in the current culture.
            nodeInfo.Width = echographyNodule.NoduleWidth.ToString();
            nodeInfo.Height = echographyNodule.NoduleHeight.ToString();
            nodeInfo.CraniocaudalDiameter = echographyNodule.NoduleCraniocaudalDiameter.ToString();
            nodeInfo.Volume = echographyNodule.NoduleVolume.ToString();
            // The Rago row takes the real-time elastography selection, while StrainRatio below is
            // the numeric ratio.
            nodeInfo.StrainRatioRago = echographyNodule.RealTimeElastography?.Name;
            nodeInfo.StrainRatio = echographyNodule.StrainRatio.ToString();
            nodeInfo.PeripheralContour = echographyNodule.PeripheralContour?.Name;
            nodeInfo.NoduleForm = echographyNodule.NoduleForm?.Name;
            nodeInfo.PosteriorFeature = echographyNodule.PosteriorFeature?.Name;
            nodeInfo.DopplerVascularization = echographyNodule.DopplerVascularizationNodule?.Name;
            nodeInfo.NoduleMicrocalicifications = echographyNodule.NoduleMicrocalicifications?.Name;
            nodeInfo.TumorArchitecturalDisorganization = echographyNodule.ArhitectonicDisorganizationTumor?.Name;
            nodeInfo.LocoregionalAdenopathy = echographyNodule.LocoregionalAdenopathy?.Name;
            nodeInfo.NoduleLocalization = echographyNodule.NoduleLocalization?.Name;
            nodeInfo.AdenopathyEcostructure = echographyNodule.AdenopathyEcoStructure?.Name;
            nodeInfo.AdenopathyCountour = echographyNodule.AdenopathyCountour?.Name;
            nodeInfo.AdenopathyVascularization = echographyNodule.AdenopathyVascularization?.Name;
            return nodeInfo;
        }

        private ThyroidIstmusInfo ToThyroidIstmusInfo(Echography echography)
        {
            // Isthmus sizes go through ToString, and the pathologic selection may be null.
            return new ThyroidIstmusInfo
            {
                LengthLabel = TextResource.Length_cm,
                ThicknessLabel = TextResource.Thickness_cm,
                PathologicLabel = TextResource.EchoThyroidIsthmus_PatologicsTitle,
                Length = echography.IsthmusLength.ToString(),
                Thickness = echography.IsthmusThickness.ToString(),
                Pathologic = echography.IsthmusPatologic?.Name
            };
        }

        private ThyroidVolumeInfo ToThyroidVolumeInfo(Echography echography)
        {
            var info = new ThyroidVolumeInfo();

            // The label joins the volume title, the right-lobe volume text and the left-lobe
            // volume text with bare "=" and "+" signs and no spaces.
            info.VolumeLabel = TextResource.EchoThyroidVolume_Title + "=" + TextResource.PdfRightThyroidVolume + "+" + TextResource.PdfLeftThyroidVolume;
            // Appends the unit, so a volume of 12.5 becomes "12.5 ml", with the decimal separator
            // taken from the current culture.
            info.Volume = echography.ThyroidVolume.ToString() + " ml";

            return info;
        }

        private IntimaThicknessInfo ToIntimaThicknessInfo(Echography echography)
        {
            // The carotid values use ?.ToString(), so a missing measurement gives null rather than
            // an empty string.
            return new IntimaThicknessInfo
            {
                RightCommonCarotidArteryLabel = TextResource.EchoExtraInfo_RightCommonCarotidArtery,
                LeftCommonCarotidArteryLabel = TextResource.EchoExtraInfo_LeftCommonCarotidArtery,
                RightCommonCarotidArtery = echography.RightCommonCarotidArtery?.ToString(),
                LeftCommonCarotidArtery = echography.LeftCommonCarotidArtery?.ToString()
            };
        }

        private ThyroidScoreInfo ToThyroidScoreInfo(Echography echography)
        {
            // A blank or missing Tirads, AcrTirads or EuTirads text becomes one space, so each
            // one-cell score grid gets a non-empty value. Iacob and DiffuseDisease are copied as
            // they are.
            return new ThyroidScoreInfo
            {
                IacobLabel = TextResource.Iacob,
                DiffuseDiseaseLabel = TextResource.EchoScore_DiffuseDisease,
                HistopathologicalBethesdaLabel = TextResource.EchoExtraInfo_HistopathologicalResultBethesda,
                HistopathologicLabel = TextResource.EchoExtraInfo_Histopathologic,
                Tirads = string.IsNullOrWhiteSpace(echography.Tirads) ? " " : echography.Tirads,
                AcrTirads = string.IsNullOrWhiteSpace(echography.AcrTirads) ? " " : echography.AcrTirads,
                EuTirads = string.IsNullOrWhiteSpace(echography.EuTirads) ? " " : echography.EuTirads,
                Iacob = echography.Iacob,
                DiffuseDisease = echography.DiffuseDisease,
                HistopathologicalBethesda = echography.HistopathologicalBethesda?.Name,
                Histopathologic = echography.Histopathologic?.Name
            };
        }
    }

    /// <summary>
    /// Label and value text for the right and left common carotid arteries, which
    /// PdfDocumentBuilder places as two pairs in one row.
    /// </summary>
    public class IntimaThicknessInfo
    {
        public string RightCommonCarotidArteryLabel { get; set; }
        public string LeftCommonCarotidArteryLabel { get; set; }
        public string RightCommonCarotidArtery { get; set; }
        public string LeftCommonCarotidArtery { get; set; }
    }

    /// <summary>
    /// Label and value text for one thyroid lobe. The same class serves both sides, and
    /// PdfDocumentBuilder lays it out as a seven-row grid.
    /// </summary>
    public class LobeInfo
    {
        // Labels
        public string EchodensityLabel { get; set; }
        public string EchostructureLabel { get; set; }
        public string LengthLabel { get; set; }
        public string WidthLabel { get; set; }
        public string ThicknessLabel { get; set; }
        public string ColorDopplerLabel { get; set; }
        public string PowerDopplerLabel { get; set; }
        public string SizesLabel { get; set; }
        public string ParenchymalVascularityLabel { get; set; }

        // Values
        public string Echodensity { get; set; }
        public string Echostructure { get; set; }
        public string Length { get; set; }
        public string Width { get; set; }
        public string Thickness { get; set; }
        public string ColorDoppler { get; set; }
        public string PowerDoppler { get; set; }
    }
}
