namespace garbeRex.Thyroid.Helpers
{
    using Syncfusion.Pdf;
    using Syncfusion.Pdf.Graphics;

    /// <summary>
    ///     Les deLes delegeses classes qui ont un uniquement le rôle de permettre de définir où on draw les lignes de délimitation du tableau sur les PDF
    /// </summary>
    public abstract class BaseBorderedGridPart
    {
        /// <summary>
        /// Every part shares this half-point black pen, so all table borders drawn through DrawLine
        /// come out the same weight.
        /// </summary>
        private PdfPen pdfPen = new PdfPen(PdfBrushes.Black, .5f);

        /// <summary>
        ///     Left
        /// </summary>
        public float Left { get; set; }

        /// <summary>
        ///     Right
        /// </summary>
        public float Right { get; set; }

        /// <summary>
        ///     Top
        /// </summary>
        public float Top { get; set; }

        /// <summary>
        ///     Height
        /// </summary>
        public float Height { get; set; }

        /// <summary>
        ///     Bottom
        /// </summary>
        public float Bottom => Top + Height;

        /// <summary>
        ///     Page
        /// </summary>
        public int Page { get; set; }

        /// <summary>
        ///     Draw
        /// </summary>
        /// <param name="document">PdfDocument</param>
        public abstract void Draw(PdfDocument document);

        /// <summary>
        /// Draws one straight segment in page coordinates on the given graphics; the caller picks
        /// the page through Page.
        /// </summary>
        protected void DrawLine(PdfGraphics graphics, float x, float y, float x2, float y2)
        {
            PdfLine pdfLine = new PdfLine(x, y, x2, y2);
            pdfLine.Pen = pdfPen;
            pdfLine.Draw(graphics);
        }
    }
}
