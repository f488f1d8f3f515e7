namespace garbeRex.Thyroid.Helpers
{
    using Syncfusion.Pdf;

    /// <summary>
    ///     Les deLes delegeses classes qui ont un uniquement le rôle de permettre de définir où on draw les lignes de délimitation du tableau sur les PDF
    /// </summary>
    public class TopBorderedGridPart : BaseBorderedGridPart
    {
        /// <summary>
        ///     Draw
        /// </summary>
        /// <param name="document">PdfDocument</param>
        public override void Draw(PdfDocument document)
        {
            //draw Top half of box
            DrawLine(document.Pages[Page].Graphics, Left, Top, Right, Top);
            // No bottom edge is drawn, so a following part can continue the box without a doubled
            // line where they meet.
            DrawLine(document.Pages[Page].Graphics, Left, Top, Left, Bottom);
            DrawLine(document.Pages[Page].Graphics, Right, Top, Right, Bottom);
        }
    }
}
