namespace garbeRex.Thyroid.Models
{
    /// <summary>
    /// Carries the scoring texts that are copied onto the matching string columns of Echography.
    /// </summary>
    public class EchographyResult
    {
        /// <summary>
        /// Gets or sets the ti rads.
        /// </summary>
        public string Tirads { get; set; }
        /// <summary>
        /// Gets or sets the diffuse disease.
        /// </summary>
        public string DiffuseDisease { get; set; }
        /// <summary>
        /// Gets or sets the ie cob.
        /// </summary>
        public string Iacob { get; set; }

        public string EuTirads { get; set; }

        public string AcrTirads { get; set; }
    }
}
