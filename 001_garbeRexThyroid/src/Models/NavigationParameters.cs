using System.Collections.Generic;

namespace garbeRex.Thyroid.Models
{
    /// <summary>
    /// Page parameters are passed as a plain dictionary; these keys must match between the page
    /// that sends and the page that reads, and a missing key gives no value.
    /// </summary>
    public class NavigationParameters : Dictionary<string, object>
    {
        /// <summary>
        /// NavigationParameter key for patient.
        /// </summary>
        public const string PATIENT_KEY = "patient";
        /// <summary>
        /// NavigationParameter key for echography.
        /// </summary>
        public const string ECHOGRAPHY_KEY = "echography";

        /// <summary>
        /// NavigationParameter key for echographyNodule.
        /// </summary>
        public const string ECHOGRAPHY_NODULE_KEY = "echographyNodule";

        /// <summary>
        /// NavigationParameter key for echographyId.
        /// </summary>
        public const string ECHOGRAPHY_ID_KEY = "echographyId";

        /// <summary>
        /// NavigationParameter key for echographyPdf.
        /// </summary>
        public const string ECHOGRAPHY_PDF_NAME_KEY = "echographyPdf";
    }
}
