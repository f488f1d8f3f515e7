/*
 * Holds three label-and-value string pairs, for Length, Thickness and Pathologic.
 */
namespace garbeRex.Thyroid.Services.PdfBuilder
{
    public class ThyroidIstmusInfo
    {
        public string LengthLabel { get; set; }
        public string ThicknessLabel { get; set; }
        public string PathologicLabel { get; set; }

        public string Length { get; set; }
        public string Thickness { get; set; }
        public string Pathologic { get; set; }
    }
}
