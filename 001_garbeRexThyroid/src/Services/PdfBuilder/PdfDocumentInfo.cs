/*
 * Bundles patient data, left and right LobeInfo, a sequence of NoduleInfo, and single
 * ThyroidIstmusInfo, volume, intima-thickness and score records as settable properties that stay
 * null until set.
 */
namespace garbeRex.Thyroid.Services.PdfBuilder
{
    public class PdfDocumentInfo
    {
        public PatientInfo PatientInfo { get; set; }
        public LobeInfo LeftLobeInfo { get; set; }
        public LobeInfo RightLobeInfo { get; set; }
        public System.Collections.Generic.IEnumerable<NoduleInfo> NoduleInfos { get; set; }
        public ThyroidIstmusInfo ThyroidIstmusInfo { get; set; }
        public ThyroidVolumeInfo ThyroidVolumeInfo { get; set; }
        public IntimaThicknessInfo IntimaThicknessInfo { get; set; }
        public ThyroidScoreInfo ThyroidScoreInfo { get; set; }
    }
}
