/*
 * Holds one volume value and its label, both plain strings.
 */
namespace garbeRex.Thyroid.Services.PdfBuilder
{
    public class ThyroidVolumeInfo
    {
        public string VolumeLabel { get; set; }
        public string Volume { get; set; }
    }
}
