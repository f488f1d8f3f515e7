/*
 * Draws a Syncfusion grid that may run over several pages and frames it with its own thin side and
 * bottom lines. Draw lays the grid out with pagination and draws the borders on the page where the
 * grid ends. When that is a different page, it also closes the side borders on the starting page.
 * Afterwards it disposes background bitmaps of nested grids and returns the final page and bottom,
 * so the caller can keep stacking content.
 */
using Syncfusion.Pdf;
using Syncfusion.Pdf.Grid;
using Syncfusion.Pdf.Graphics;
using System.Linq;

namespace garbeRex.Thyroid.Services.PdfBuilder.Controls
{
    public class ExtPdfGrid
    {
        private readonly PdfGrid _pdfGrid;
        private readonly PdfGridLayoutFormat _pdfGridLayoutFormat;
        private readonly PdfPen _borderPen;

        public ExtPdfGrid(PdfGrid pdfGrid)
        {
            _pdfGrid = pdfGrid;
            _pdfGridLayoutFormat = new PdfGridLayoutFormat()
            {
                Layout = PdfLayoutType.Paginate,
                Break = PdfLayoutBreakType.FitElement
            };

            _borderPen = new PdfPen(PdfBrushes.Black, 0.5F);
        }

        public (PdfPage, float) Draw(PdfPage pdfPage, float left, float top, float width)
        {
            var pdfGridLayoutResult = _pdfGrid.Draw(pdfPage, left, top, width, _pdfGridLayoutFormat);

            var newPage = pdfGridLayoutResult.Page;
            var rightBottomVerticalBorder = pdfGridLayoutResult.Bounds.Bottom;
            var topVerticalPoint = pdfGridLayoutResult.Bounds.Top;

            // the grid continued on a new page: close the borders on the previous page
            if (newPage != pdfPage)
            {
                topVerticalPoint = 0;

                // Height left on the starting page is total row height minus the bottom reached on
                // the new page; rows totalling 300 that end at 120 give side borders from top to
                // top + 180.
                float heightRemoved = _pdfGrid.Rows.Sum(r => r.Height) - rightBottomVerticalBorder;

                DrawVerticalBorder(pdfPage, left, top, top + heightRemoved);
                DrawVerticalBorder(pdfPage, left + width, top, top + heightRemoved);
            }

            DrawVerticalBorder(newPage, left, topVerticalPoint, rightBottomVerticalBorder);
            DrawVerticalBorder(newPage, left + width, topVerticalPoint, rightBottomVerticalBorder);
            DrawBottomBorder(newPage, left, left + width, rightBottomVerticalBorder);

            // Runs only after the grid is rendered, once its bitmaps are no longer needed; for
            // each cell holding a nested grid, only that grid's first cell background is checked.
            DisposePdfBitmap();

            return (pdfGridLayoutResult.Page, pdfGridLayoutResult.Bounds.Bottom);
        }

        private void DrawVerticalBorder(PdfPage pdfPage, float x, float top, float bottom)
        {
            pdfPage.Graphics.DrawLine(_borderPen, x, top, x, bottom);
        }

        private void DrawBottomBorder(PdfPage pdfPage, float x1, float x2, float bottom)
        {
            pdfPage.Graphics.DrawLine(_borderPen, x1, bottom, x2, bottom);
        }

        private void DisposePdfBitmap()
        {
            foreach (PdfGridRow pdfGridRow in _pdfGrid.Rows)
            {
                foreach (PdfGridCell pdfGridCell in pdfGridRow.Cells)
                {
                    if (pdfGridCell.Value is PdfGrid pdfGrid
                        && pdfGrid.Rows[0].Cells[0].Style.BackgroundImage != null)
                    {
                        (pdfGrid.Rows[0].Cells[0].Style.BackgroundImage as PdfBitmap).Dispose();
                    }
                }
            }
        }
    }
}
