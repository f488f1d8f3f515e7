namespace garbeRex.Thyroid.Models
{
    /// <summary>
    /// Plain side and number pair; Side is text here, unlike the enum on NodulePartImage.
    /// </summary>
    public class EchoNodulePart
    {
        /// <summary>
        /// Gets or sets the nodulo part side image.
        /// </summary>
        public string Side { get; set; }

        /// <summary>
        /// Gets or sets the number of this nodulo part.
        /// </summary>
        public int Number { get; set; }
    }
}
