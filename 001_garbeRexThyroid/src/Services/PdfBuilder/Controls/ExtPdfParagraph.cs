/*
 * Draws a titled, bordered block of grids across the full page width or in one half of it. The
 * title sits in a gap of a horizontal line at mid-title height, and short side stubs run down to
 * the bottom of the title band. Below them, each ExtPdfGrid draws its own side and bottom borders,
 * continuing the frame. Grids are drawn in the order added, each starting where the previous one
 * ended, so the page can change partway through.
 */
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf;
using System.Collections.Generic;
using System;

namespace garbeRex.Thyroid.Services.PdfBuilder.Controls
{
    public class ExtPdfParagraph
    {
        private readonly PdfPen _pen;
        private readonly PdfPen _borderPen;
        private readonly List<ExtPdfGrid> _extPdfGrids;
        private readonly PdfFont _titleFont;
        private readonly string _title;
        private readonly ExtPdfParagraphType _extPdfParagraphType;

        private const float PARAGHAPH_TITLE_MARGIN = 4; // bottom and top margin
        /// <summary>
        /// Length of the line left of the title; the text starts this far plus the margin from the
        /// left edge.
        /// </summary>
        private const float PARAGHAPH_TITLE_LEFT_LINE_WIDTH = 28;
        /// <summary>
        /// The first grid starts this far below the paragraph top, and the horizontal title lines
        /// run at half this height.
        /// </summary>
        public const float PARAGHAPH_TITLE_HEIGHT = 12;
        public const float PARAGHAPH_TITLE_HALF_HEIGHT = 6;
        private const float EXTPDFGRID_SPACING = 3;

        public ExtPdfParagraph(PdfFont titleFont, string title, ExtPdfParagraphType extPdfParagraphType)
        {
            _titleFont = titleFont ?? throw new ArgumentNullException("Argument titleFont requires a value");
            _title = title ?? throw new ArgumentNullException("Argument title requires a value");
            _extPdfParagraphType = extPdfParagraphType;

            _extPdfGrids = new List<ExtPdfGrid>();

            _pen = new PdfPen(PdfBrushes.Black, 0.2F);
            _borderPen = new PdfPen(PdfBrushes.Black, 0.5F);
        }

        public void AddGrid(ExtPdfGrid grid)
        {
            _extPdfGrids.Add(grid);
        }

        /// <summary>
        /// Starts on the next page when the title plus about 40 points would not fit, so a title is
        /// never left alone at a page bottom. When a paragraph beside it has already moved on and
        /// added that page, this one goes there too, so the two stay side by side.
        /// </summary>
        public (PdfPage, float) Draw(PdfDocument pdfDocument, PdfPage pdfPage, float top)
        {
            if (!TitleFitsInPage(top, pdfPage.Graphics.ClientSize.Height))
            {
                // Index + 1 equals Pages.Count only when pdfPage is the last page, the only case
                // in which a new page is added.
                int nextPageIndex = pdfDocument.Pages.IndexOf(pdfPage) + 1;
                pdfPage = nextPageIndex < pdfDocument.Pages.Count ? pdfDocument.Pages[nextPageIndex] : pdfDocument.Pages.Add();

                top = 0;
            }

            float left = GetLeftPoint(pdfPage);
            float right = GetRightPoint(pdfPage);

            DrawTitleAndBorders(pdfPage, left, top, right);


            float gridTop = top + PARAGHAPH_TITLE_HEIGHT;
            float width = GetWidth(pdfPage);

            foreach (var extPdfGrid in _extPdfGrids)
            {
                (pdfPage, gridTop) = extPdfGrid.Draw(pdfPage, left, gridTop, width);

                // Spacing follows every grid, including the last, so the returned top already
                // includes 3 points below the final grid.
                gridTop += EXTPDFGRID_SPACING;
            }

            return (pdfPage, gridTop);
        }

        public void DrawTitleAndBorders(PdfPage pdfPage, float left, float top, float right)
        {
            // With left 0 and a 60-point-wide title, the text starts at 32, the left line runs
            // from 0 to 28 and the right line from 96 to right.
            float titleLeftPoint = left + PARAGHAPH_TITLE_LEFT_LINE_WIDTH + PARAGHAPH_TITLE_MARGIN;
            var titleLayoutResult = new PdfTextElement(_title, _titleFont, _pen)
                                        .Draw(pdfPage, titleLeftPoint, top);


            float titleBottom = top + PARAGHAPH_TITLE_HALF_HEIGHT;
            DrawHorizontalBorder(pdfPage, left, left + PARAGHAPH_TITLE_LEFT_LINE_WIDTH, titleBottom);

            float titleWidth = titleLayoutResult.Bounds.Width;
            float topRigthBorderLeftPoint = titleLeftPoint + titleWidth + PARAGHAPH_TITLE_MARGIN;
            DrawHorizontalBorder(pdfPage, topRigthBorderLeftPoint, right, titleBottom);

            // Stubs run from mid-title down to top + 12, where the grids' own vertical borders
            // begin.
            float bottom = titleBottom + PARAGHAPH_TITLE_HALF_HEIGHT;
            DrawVerticalBorder(pdfPage, left, titleBottom, bottom);
            DrawVerticalBorder(pdfPage, right, titleBottom, bottom);
        }

        public void DrawHorizontalBorder(PdfPage pdfPage, float x1, float x2, float top)
        {
            pdfPage.Graphics.DrawLine(_borderPen, x1, top, x2, top);
        }

        public void DrawVerticalBorder(PdfPage pdfPage, float x, float top, float bottom)
        {
            pdfPage.Graphics.DrawLine(_borderPen, x, top, x, bottom);
        }

        /// <summary>
        /// With a client width of 500, LeftPageSide spans 252 to 500 and RightPageSide spans 0 to
        /// 248, both 248 wide with a 4-point gap between them, while FullPage spans 0 to 500.
        /// </summary>
        private float GetLeftPoint(PdfPage pdfPage)
        {
            switch (_extPdfParagraphType)
            {
                case ExtPdfParagraphType.LeftPageSide:
                    return pdfPage.Graphics.ClientSize.Width / 2 + 2;
                default:
                    return 0;
            }
        }

        private float GetRightPoint(PdfPage pdfPage)
        {
            switch (_extPdfParagraphType)
            {
                case ExtPdfParagraphType.RightPageSide:
                    return pdfPage.Graphics.ClientSize.Width / 2 - 2;
                default:
                    return pdfPage.Graphics.ClientSize.Width;
            }
        }

        private float GetWidth(PdfPage pdfPage)
        {
            switch (_extPdfParagraphType)
            {
                case ExtPdfParagraphType.FullPage:
                    return pdfPage.Graphics.ClientSize.Width;
                default:
                    return pdfPage.Graphics.ClientSize.Width / 2 - 2;
            }
        }

        /// <summary>
        /// On an 800-high page, a top of 750 needs 750 + 12 + 40 = 802, which is not below 800, so
        /// the paragraph restarts at 0 on the next page.
        /// </summary>
        private bool TitleFitsInPage(float top, float pageHeight)
            => top + PARAGHAPH_TITLE_HEIGHT + 40 < pageHeight;
    }
}
