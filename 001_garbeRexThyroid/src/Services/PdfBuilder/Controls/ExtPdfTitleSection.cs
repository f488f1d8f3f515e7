/*
 * Overrides the section drawing to draw one centred Helvetica title across the page's full client
 * width from the given top, without calling the base Draw, so added paragraphs are not drawn.
 */
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;

namespace garbeRex.Thyroid.Services.PdfBuilder.Controls
{
    public class ExtPdfTitleSection : ExtPdfSection
    {
        private readonly string _title;

        public ExtPdfTitleSection(string title)
        {
            _title = title;
        }

        public override (PdfPage, float) Draw(PdfDocument pdfDocument, PdfPage pdfPage, float top)
        {
            var textElement = new PdfTextElement(
                _title,
                new PdfStandardFont(PdfFontFamily.Helvetica, 12),
                new PdfPen(PdfBrushes.Black, 0.6F),
                PdfBrushes.Black,
                new PdfStringFormat { Alignment = PdfTextAlignment.Center });

            // The returned page comes from the layout result, so callers continue on whichever
            // page the text finished.
            var textLayoutResult = textElement.Draw(pdfPage, new Syncfusion.Drawing.RectangleF(0, top, pdfPage.Graphics.ClientSize.Width, pdfPage.Graphics.ClientSize.Height));

            return (textLayoutResult.Page, textLayoutResult.Bounds.Bottom);
        }
    }
}
