namespace garbeRex.Thyroid.Helpers
{
    using Syncfusion.Pdf;

    /// <summary>
    ///     Les deLes delegeses classes qui ont un uniquement le rôle de permettre de définir où on draw les lignes de délimitation du tableau sur les PDF
    /// </summary>
    public class BottomBorderedGridPart : BaseBorderedGridPart
    {
        /// <summary>
        ///     Draw
        /// </summary>
        /// <param name="document">PdfDocument</param>
        public override void Draw(PdfDocument document)
        {
            //draw bottom half of box
            DrawLine(document.Pages[Page].Graphics, Left, Top, Left, Bottom);
            // No top edge is drawn, so this part closes a box started by a part above it without
            // repeating the shared line.
            DrawLine(document.Pages[Page].Graphics, Right, Top, Right, Bottom);
            DrawLine(document.Pages[Page].Graphics, Left, Bottom, Right, Bottom);
        }
    }
}
