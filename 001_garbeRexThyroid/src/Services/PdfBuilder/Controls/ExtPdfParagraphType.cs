/*
 * Where a PDF paragraph is placed: across the full page, or on its right or left side.
 */
namespace garbeRex.Thyroid.Services.PdfBuilder.Controls
{
    public enum ExtPdfParagraphType
    {
        FullPage, RightPageSide, LeftPageSide
    }
}
