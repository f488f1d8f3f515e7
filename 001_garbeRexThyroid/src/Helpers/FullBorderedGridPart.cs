namespace garbeRex.Thyroid.Helpers
{
    using Syncfusion.Pdf;

    /// <summary>
    ///     Les deLes delegeses classes qui ont un uniquement le rôle de permettre de définir où on draw les lignes de délimitation du tableau sur les PDF
    /// </summary>
    public class FullBorderedGridPart : BaseBorderedGridPart
    {
        /// <summary>
        ///     Draw
        /// </summary>
        /// <param name="document">PdfDocument</param>
        public override void Draw(PdfDocument document)
        {
            //draw top and bottom
            DrawLine(document.Pages[Page].Graphics, Left, Top, Right, Top);
            // All four edges are drawn, so a cell that fits on one page is boxed by this single
            // part.
            DrawLine(document.Pages[Page].Graphics, Left, Top, Left, Bottom);
            DrawLine(document.Pages[Page].Graphics, Right, Top, Right, Bottom);
            DrawLine(document.Pages[Page].Graphics, Left, Bottom, Right, Bottom);
        }
    }
}
