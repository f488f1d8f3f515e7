/*
 * Holds the text for one nodule's section as plain settable properties: mostly caption strings
 * ending in Label beside value strings with the same base name, plus a side, a topography text and
 * an image stream. No member computes or checks anything, so a reader gets back exactly what was
 * assigned, and properties never set stay null. The first-column and second-column markers group
 * the captions and the values in the same order.
 */
using System.IO;

using garbeRex.Thyroid.Models;

namespace garbeRex.Thyroid.Services.PdfBuilder
{
    public class NoduleInfo
    {
        /// <summary>
        /// The type lives in garbeRex.Thyroid.Models.
        /// </summary>
        public NoduleSide NoduleSide { get; set; }

        /// <summary>
        /// PathologicalLesionsLabel and DimensionsLabel have no value property with the same base
        /// name, so they stand alone as captions.
        /// </summary>
        public string PathologicalLesionsLabel { get; set; }

        // First column

        public string NoduleSolidHomogeneousLabel { get; set; }

        public string NoduleSolidInhomogeneousLabel { get; set; }

        public string NoduleTransonicLabel { get; set; }

        public string DimensionsLabel { get; set; }

        /// <summary>
        /// The width, height, craniocaudal diameter, volume and strain values are strings, so no
        /// unit, rounding or number check is applied here.
        /// </summary>
        public string WidthLabel { get; set; }

        public string HeightLabel { get; set; }

        public string CraniocaudalDiameterLabel { get; set; }

        public string VolumeLabel { get; set; }

        public string StrainRatioRagoLabel { get; set; }

        public string StrainRatioLabel { get; set; }

        public string PeripheralContourLabel { get; set; }

        public string NoduleFormLabel { get; set; }

        public string PosteriorFeatureLabel { get; set; }

        public string DopplerVascularizationLabel { get; set; }

        // Second column

        public string NoduleMicrocalicificationsLabel { get; set; }

        public string TumorArchitecturalDisorganizationLabel { get; set; }

        public string LocoregionalAdenopathyLabel { get; set; }

        public string NoduleLocalizationLabel { get; set; }

        public string AdenopathyEcostructureLabel { get; set; }

        public string AdenopathyCountourLabel { get; set; }

        public string AdenopathyVascularizationLabel { get; set; }

        /// <summary>
        /// Topography is a value with no matching Label property.
        /// </summary>
        public string Topography { get; set; }

        /// <summary>
        /// The class only stores this reference. Nothing here opens, rewinds or disposes the
        /// stream, so that stays with the code that assigns it.
        /// </summary>
        public Stream TopographyImageStream { get; set; }

        // First column

        public string NoduleSolidHomogeneous { get; set; }

        public string NoduleSolidInhomogeneous { get; set; }

        public string NoduleTransonic { get; set; }

        public string Width { get; set; }

        public string Height { get; set; }

        public string CraniocaudalDiameter { get; set; }

        public string Volume { get; set; }

        public string StrainRatioRago { get; set; }

        public string StrainRatio { get; set; }

        public string PeripheralContour { get; set; }

        public string NoduleForm { get; set; }

        public string PosteriorFeature { get; set; }

        public string DopplerVascularization { get; set; }

        // Second column

        public string NoduleMicrocalicifications { get; set; }

        public string TumorArchitecturalDisorganization { get; set; }

        public string LocoregionalAdenopathy { get; set; }

        public string NoduleLocalization { get; set; }

        public string AdenopathyEcostructure { get; set; }

        public string AdenopathyCountour { get; set; }

        public string AdenopathyVascularization { get; set; }

        /// <summary>
        /// Leaves every string and the stream null and NoduleSide at its type's default, so callers
        /// fill in the properties afterwards, for example with an object initializer.
        /// </summary>
        public NoduleInfo()
        {
        }
    }
}
