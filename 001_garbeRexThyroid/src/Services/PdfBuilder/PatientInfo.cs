/*
 * Carries a patient's header fields in the same namespace as NoduleInfo: eleven caption properties
 * ending in Label, each paired with a value property of the same base name, all stored as strings.
 */
namespace garbeRex.Thyroid.Services.PdfBuilder
{
    public class PatientInfo
    {
        public string FirstNameLabel { get; set; }

        public string LastNameLabel { get; set; }

        public string PhoneNumberLabel { get; set; }

        public string GenderLabel { get; set; }

        public string BirthDateLabel { get; set; }

        public string WeightLabel { get; set; }

        public string HeightLabel { get; set; }

        public string MedicalHistoryLabel { get; set; }

        public string ClinicalExamLabel { get; set; }

        public string ImcLabel { get; set; }

        public string EchographyDateLabel { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string PhoneNumber { get; set; }

        public string Gender { get; set; }

        /// <summary>
        /// BirthDate, Weight, Height and Imc are strings, so no date or number formatting or range
        /// check happens here, and the text is kept as given.
        /// </summary>
        public string BirthDate { get; set; }

        public string Weight { get; set; }

        public string Height { get; set; }

        public string MedicalHistory { get; set; }

        public string ClinicalExam { get; set; }

        public string Imc { get; set; }

        public string EchographyDate { get; set; }

        /// <summary>
        /// Leaves all twenty-two properties null until they are set.
        /// </summary>
        public PatientInfo()
        {
        }
    }
}
