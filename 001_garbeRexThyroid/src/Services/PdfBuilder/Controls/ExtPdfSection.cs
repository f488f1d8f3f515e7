/*
 * Draws its paragraphs side by side: each starts from the same page and top passed in, and the
 * result tracks whichever paragraph reached furthest. A paragraph ending on a later page replaces
 * the running result, on the same page only a lower bottom is kept, and an earlier page is
 * ignored.
 */
using Syncfusion.Pdf;
using System.Collections.Generic;

namespace garbeRex.Thyroid.Services.PdfBuilder.Controls
{
    public class ExtPdfSection
    {
        private List<ExtPdfParagraph> _pdfParagraphs = new List<ExtPdfParagraph>();

        public void AddParagraph(ExtPdfParagraph extPdfParagraph)
        {
            _pdfParagraphs.Add(extPdfParagraph);
        }

        public virtual (PdfPage, float) Draw(PdfDocument pdfDocument, PdfPage pdfPage, float top)
        {
            var pdfPageTopTuple = (pdfPage, top);

            foreach (var pdfParagraph in _pdfParagraphs)
            {
                // Compared against the furthest page reached so far, not the starting page.
                int pageIndexBeforeDrawing = pdfDocument.Pages.IndexOf(pdfPageTopTuple.Item1);

                var result = pdfParagraph.Draw(pdfDocument, pdfPage, top);

                int pageIndexAfterDrawing = pdfDocument.Pages.IndexOf(result.Item1);

                if (pageIndexBeforeDrawing < pageIndexAfterDrawing)
                {
                    pdfPageTopTuple.Item1 = result.Item1;
                    pdfPageTopTuple.Item2 = result.Item2;
                }
                else if (pageIndexBeforeDrawing == pageIndexAfterDrawing)
                {
                    if (pdfPageTopTuple.Item2 < result.Item2)
                    {
                        pdfPageTopTuple.Item2 = result.Item2;
                    }
                }
            }

            return pdfPageTopTuple;
        }
    }
}
