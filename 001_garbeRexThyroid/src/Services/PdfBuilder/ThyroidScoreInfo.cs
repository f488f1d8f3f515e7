/*
 * Holds score values as strings; only Iacob, DiffuseDisease, HistopathologicalBethesda and
 * Histopathologic have matching label properties, and Tirads, EuTirads and AcrTirads have none.
 */
namespace garbeRex.Thyroid.Services.PdfBuilder
{
    public class ThyroidScoreInfo
    {
        public string IacobLabel { get; set; }
        public string DiffuseDiseaseLabel { get; set; }
        public string HistopathologicalBethesdaLabel { get; set; }
        public string HistopathologicLabel { get; set; }

        public string Tirads { get; set; }
        public string EuTirads { get; set; }
        public string AcrTirads { get; set; }
        public string Iacob { get; set; }
        public string DiffuseDisease { get; set; }
        public string HistopathologicalBethesda { get; set; }
        public string Histopathologic { get; set; }
    }
}
