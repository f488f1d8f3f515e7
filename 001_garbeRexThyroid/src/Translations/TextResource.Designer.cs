namespace garbeRex.Thyroid.Translations
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class TextResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal TextResource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("garbeRex.Thyroid.Translations.TextResource", typeof(TextResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        public static string Address {
            get {
                return ResourceManager.GetString("Address", resourceCulture);
            }
        }
        
        public static string Age {
            get {
                return ResourceManager.GetString("Age", resourceCulture);
            }
        }
        
        public static string AuthenticationFailed {
            get {
                return ResourceManager.GetString("AuthenticationFailed", resourceCulture);
            }
        }
        
        public static string BirthDate {
            get {
                return ResourceManager.GetString("BirthDate", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string City {
            get {
                return ResourceManager.GetString("City", resourceCulture);
            }
        }
        
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteAllMessage {
            get {
                return ResourceManager.GetString("ConfirmDeleteAllMessage", resourceCulture);
            }
        }
        
        public static string Contact {
            get {
                return ResourceManager.GetString("Contact", resourceCulture);
            }
        }
        
        public static string Country {
            get {
                return ResourceManager.GetString("Country", resourceCulture);
            }
        }
        
        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        public static string EchoExtraInfo_Histopathologic {
            get {
                return ResourceManager.GetString("EchoExtraInfo_Histopathologic", resourceCulture);
            }
        }
        
        public static string EchoExtraInfo_HistopathologicalResultBethesda {
            get {
                return ResourceManager.GetString("EchoExtraInfo_HistopathologicalResultBethesda", resourceCulture);
            }
        }
        
        public static string EchoExtraInfo_IntimaMediaThickness {
            get {
                return ResourceManager.GetString("EchoExtraInfo_IntimaMediaThickness", resourceCulture);
            }
        }
        
        public static string EchoExtraInfo_LeftCommonCarotidArtery {
            get {
                return ResourceManager.GetString("EchoExtraInfo_LeftCommonCarotidArtery", resourceCulture);
            }
        }
        
        public static string EchoExtraInfo_RightCommonCarotidArtery {
            get {
                return ResourceManager.GetString("EchoExtraInfo_RightCommonCarotidArtery", resourceCulture);
            }
        }
        
        public static string EchoFpl_AdenopathyCountourTitle {
            get {
                return ResourceManager.GetString("EchoFpl_AdenopathyCountourTitle", resourceCulture);
            }
        }
        
        public static string EchoFpl_AdenopathyEcostructureTitle {
            get {
                return ResourceManager.GetString("EchoFpl_AdenopathyEcostructureTitle", resourceCulture);
            }
        }
        
        public static string EchoFpl_AdenopathyVascularizationTitle {
            get {
                return ResourceManager.GetString("EchoFpl_AdenopathyVascularizationTitle", resourceCulture);
            }
        }
        
        public static string EchoFpl_CraniocaudalDiameter {
            get {
                return ResourceManager.GetString("EchoFpl_CraniocaudalDiameter", resourceCulture);
            }
        }
        
        public static string EchoFpl_Dimensions {
            get {
                return ResourceManager.GetString("EchoFpl_Dimensions", resourceCulture);
            }
        }
        
        public static string EchoFpl_DopplerVascularizationTitle {
            get {
                return ResourceManager.GetString("EchoFpl_DopplerVascularizationTitle", resourceCulture);
            }
        }
        
        public static string EchoFpl_LocoregionalAdenopathyTitle {
            get {
                return ResourceManager.GetString("EchoFpl_LocoregionalAdenopathyTitle", resourceCulture);
            }
        }
        
        public static string EchoFpl_NoduleFormTitle {
            get {
                return ResourceManager.GetString("EchoFpl_NoduleFormTitle", resourceCulture);
            }
        }
        
        public static string EchoFpl_NoduleLocalizationTitle {
            get {
                return ResourceManager.GetString("EchoFpl_NoduleLocalizationTitle", resourceCulture);
            }
        }
        
        public static string EchoFpl_NoduleMicrocalicificationsTitle {
            get {
                return ResourceManager.GetString("EchoFpl_NoduleMicrocalicificationsTitle", resourceCulture);
            }
        }
        
        public static string EchoFpl_NoduleSolidHomogeneousTitle {
            get {
                return ResourceManager.GetString("EchoFpl_NoduleSolidHomogeneousTitle", resourceCulture);
            }
        }
        
        public static string EchoFpl_NoduleSolidInhomogeneousTitle {
            get {
                return ResourceManager.GetString("EchoFpl_NoduleSolidInhomogeneousTitle", resourceCulture);
            }
        }
        
        public static string EchoFpl_NoduleTransonicTitle {
            get {
                return ResourceManager.GetString("EchoFpl_NoduleTransonicTitle", resourceCulture);
            }
        }
        
        public static string EchoFpl_PeripheralContourTitle {
            get {
                return ResourceManager.GetString("EchoFpl_PeripheralContourTitle", resourceCulture);
            }
        }
        
        public static string EchoFpl_PosteriorFeatureTitle {
            get {
                return ResourceManager.GetString("EchoFpl_PosteriorFeatureTitle", resourceCulture);
            }
        }
        
        public static string EchoFpl_TopographyTitle {
            get {
                return ResourceManager.GetString("EchoFpl_TopographyTitle", resourceCulture);
            }
        }
        
        public static string EchoFpl_TumorArchitecturalDisorganizationTitle {
            get {
                return ResourceManager.GetString("EchoFpl_TumorArchitecturalDisorganizationTitle", resourceCulture);
            }
        }
        
        public static string Echographies {
            get {
                return ResourceManager.GetString("Echographies", resourceCulture);
            }
        }
        
        public static string EchographiesPage_Title {
            get {
                return ResourceManager.GetString("EchographiesPage_Title", resourceCulture);
            }
        }
        
        public static string EchographyDate {
            get {
                return ResourceManager.GetString("EchographyDate", resourceCulture);
            }
        }
        
        public static string EchographyPage_Export {
            get {
                return ResourceManager.GetString("EchographyPage_Export", resourceCulture);
            }
        }
        
        public static string EchographyPage_LeftLobeInformations {
            get {
                return ResourceManager.GetString("EchographyPage_LeftLobeInformations", resourceCulture);
            }
        }
        
        public static string EchographyPage_LeftLobeNodules {
            get {
                return ResourceManager.GetString("EchographyPage_LeftLobeNodules", resourceCulture);
            }
        }
        
        public static string EchographyPage_LobesInformations {
            get {
                return ResourceManager.GetString("EchographyPage_LobesInformations", resourceCulture);
            }
        }
        
        public static string EchographyPage_Print {
            get {
                return ResourceManager.GetString("EchographyPage_Print", resourceCulture);
            }
        }
        
        public static string EchographyPage_RightLobeInformations {
            get {
                return ResourceManager.GetString("EchographyPage_RightLobeInformations", resourceCulture);
            }
        }
        
        public static string EchographyPage_RightLobeNodules {
            get {
                return ResourceManager.GetString("EchographyPage_RightLobeNodules", resourceCulture);
            }
        }
        
        public static string EchographyPage_Share {
            get {
                return ResourceManager.GetString("EchographyPage_Share", resourceCulture);
            }
        }
        
        public static string EchographyPage_ThyroidVolumeInformations {
            get {
                return ResourceManager.GetString("EchographyPage_ThyroidVolumeInformations", resourceCulture);
            }
        }
        
        public static string EchographyPage_Title {
            get {
                return ResourceManager.GetString("EchographyPage_Title", resourceCulture);
            }
        }
        
        public static string EchographyPage_Upload {
            get {
                return ResourceManager.GetString("EchographyPage_Upload", resourceCulture);
            }
        }
        
        public static string EchographyPdf_ImagesTitle {
            get {
                return ResourceManager.GetString("EchographyPdf_ImagesTitle", resourceCulture);
            }
        }
        
        public static string EchoLeftFpl_Title {
            get {
                return ResourceManager.GetString("EchoLeftFpl_Title", resourceCulture);
            }
        }
        
        public static string EchoLeftThyroidLobe_LeftLobeInformations {
            get {
                return ResourceManager.GetString("EchoLeftThyroidLobe_LeftLobeInformations", resourceCulture);
            }
        }
        
        public static string EchoLeftThyroidLobe_Title {
            get {
                return ResourceManager.GetString("EchoLeftThyroidLobe_Title", resourceCulture);
            }
        }
        
        public static string EchoPersonalData_ClinicalExam {
            get {
                return ResourceManager.GetString("EchoPersonalData_ClinicalExam", resourceCulture);
            }
        }
        
        public static string EchoPersonalData_EchographyDate {
            get {
                return ResourceManager.GetString("EchoPersonalData_EchographyDate", resourceCulture);
            }
        }
        
        public static string EchoPersonalData_EchographyInformations {
            get {
                return ResourceManager.GetString("EchoPersonalData_EchographyInformations", resourceCulture);
            }
        }
        
        public static string EchoPersonalData_MedicalHistory {
            get {
                return ResourceManager.GetString("EchoPersonalData_MedicalHistory", resourceCulture);
            }
        }
        
        public static string EchoPersonalData_Title {
            get {
                return ResourceManager.GetString("EchoPersonalData_Title", resourceCulture);
            }
        }
        
        public static string EchoRightFpl_Title {
            get {
                return ResourceManager.GetString("EchoRightFpl_Title", resourceCulture);
            }
        }
        
        public static string EchoRightThyroidLobe_RightLobeInformations {
            get {
                return ResourceManager.GetString("EchoRightThyroidLobe_RightLobeInformations", resourceCulture);
            }
        }
        
        public static string EchoRightThyroidLobe_Title {
            get {
                return ResourceManager.GetString("EchoRightThyroidLobe_Title", resourceCulture);
            }
        }
        
        public static string EchoScore_AcrTirads {
            get {
                return ResourceManager.GetString("EchoScore_AcrTirads", resourceCulture);
            }
        }
        
        public static string EchoScore_DiffuseDisease {
            get {
                return ResourceManager.GetString("EchoScore_DiffuseDisease", resourceCulture);
            }
        }
        
        public static string EchoScore_EuTirads {
            get {
                return ResourceManager.GetString("EchoScore_EuTirads", resourceCulture);
            }
        }
        
        public static string EchoScore_Processing {
            get {
                return ResourceManager.GetString("EchoScore_Processing", resourceCulture);
            }
        }
        
        public static string EchoScore_SuppliedInfoMessage {
            get {
                return ResourceManager.GetString("EchoScore_SuppliedInfoMessage", resourceCulture);
            }
        }
        
        public static string EchoScore_Tirads {
            get {
                return ResourceManager.GetString("EchoScore_Tirads", resourceCulture);
            }
        }
        
        public static string EchoScore_Title {
            get {
                return ResourceManager.GetString("EchoScore_Title", resourceCulture);
            }
        }
        
        public static string EchoStrainRatio_StrainInformations {
            get {
                return ResourceManager.GetString("EchoStrainRatio_StrainInformations", resourceCulture);
            }
        }
        
        public static string EchoThyroidIsthmus_PatologicsTitle {
            get {
                return ResourceManager.GetString("EchoThyroidIsthmus_PatologicsTitle", resourceCulture);
            }
        }
        
        public static string EchoThyroidIsthmus_Title {
            get {
                return ResourceManager.GetString("EchoThyroidIsthmus_Title", resourceCulture);
            }
        }
        
        public static string EchoThyroidLobe_Density {
            get {
                return ResourceManager.GetString("EchoThyroidLobe_Density", resourceCulture);
            }
        }
        
        public static string EchoThyroidLobe_Dimensions {
            get {
                return ResourceManager.GetString("EchoThyroidLobe_Dimensions", resourceCulture);
            }
        }
        
        public static string EchoThyroidLobe_DopplerColorTitle {
            get {
                return ResourceManager.GetString("EchoThyroidLobe_DopplerColorTitle", resourceCulture);
            }
        }
        
        public static string EchoThyroidLobe_DopplerInformations {
            get {
                return ResourceManager.GetString("EchoThyroidLobe_DopplerInformations", resourceCulture);
            }
        }
        
        public static string EchoThyroidLobe_PowerDopplerTitle {
            get {
                return ResourceManager.GetString("EchoThyroidLobe_PowerDopplerTitle", resourceCulture);
            }
        }
        
        public static string EchoThyroidLobe_Structure {
            get {
                return ResourceManager.GetString("EchoThyroidLobe_Structure", resourceCulture);
            }
        }
        
        public static string EchoThyroidVolume_FullVolume {
            get {
                return ResourceManager.GetString("EchoThyroidVolume_FullVolume", resourceCulture);
            }
        }
        
        public static string EchoThyroidVolume_Title {
            get {
                return ResourceManager.GetString("EchoThyroidVolume_Title", resourceCulture);
            }
        }
        
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        public static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        public static string English {
            get {
                return ResourceManager.GetString("English", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string ErrorMessage {
            get {
                return ResourceManager.GetString("ErrorMessage", resourceCulture);
            }
        }
        
        public static string ExtraInfo {
            get {
                return ResourceManager.GetString("ExtraInfo", resourceCulture);
            }
        }
        
        public static string FirstName {
            get {
                return ResourceManager.GetString("FirstName", resourceCulture);
            }
        }
        
        public static string FullName {
            get {
                return ResourceManager.GetString("FullName", resourceCulture);
            }
        }
        
        public static string Gender {
            get {
                return ResourceManager.GetString("Gender", resourceCulture);
            }
        }
        
        public static string GenderMan {
            get {
                return ResourceManager.GetString("GenderMan", resourceCulture);
            }
        }
        
        public static string GenderWoman {
            get {
                return ResourceManager.GetString("GenderWoman", resourceCulture);
            }
        }
        
        public static string Height_cm {
            get {
                return ResourceManager.GetString("Height_cm", resourceCulture);
            }
        }
        
        public static string Iacob {
            get {
                return ResourceManager.GetString("Iacob", resourceCulture);
            }
        }
        
        public static string IacobScore {
            get {
                return ResourceManager.GetString("IacobScore", resourceCulture);
            }
        }
        
        public static string Imc {
            get {
                return ResourceManager.GetString("Imc", resourceCulture);
            }
        }
        
        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        public static string LastName {
            get {
                return ResourceManager.GetString("LastName", resourceCulture);
            }
        }
        
        public static string LeftF {
            get {
                return ResourceManager.GetString("LeftF", resourceCulture);
            }
        }
        
        public static string LeftM {
            get {
                return ResourceManager.GetString("LeftM", resourceCulture);
            }
        }
        
        public static string LeftM_cm {
            get {
                return ResourceManager.GetString("LeftM_cm", resourceCulture);
            }
        }
        
        public static string LeftM_cm3 {
            get {
                return ResourceManager.GetString("LeftM_cm3", resourceCulture);
            }
        }
        
        public static string Length_cm {
            get {
                return ResourceManager.GetString("Length_cm", resourceCulture);
            }
        }
        
        public static string LobeValuesMessage {
            get {
                return ResourceManager.GetString("LobeValuesMessage", resourceCulture);
            }
        }
        
        public static string Login {
            get {
                return ResourceManager.GetString("Login", resourceCulture);
            }
        }
        
        public static string LoginPage_Login {
            get {
                return ResourceManager.GetString("LoginPage_Login", resourceCulture);
            }
        }
        
        public static string Logout {
            get {
                return ResourceManager.GetString("Logout", resourceCulture);
            }
        }
        
        public static string MessageCanNotAddImage {
            get {
                return ResourceManager.GetString("MessageCanNotAddImage", resourceCulture);
            }
        }
        
        public static string MessageComboDataDatabaseInsertFailed {
            get {
                return ResourceManager.GetString("MessageComboDataDatabaseInsertFailed", resourceCulture);
            }
        }
        
        public static string MessageComboDataRequired {
            get {
                return ResourceManager.GetString("MessageComboDataRequired", resourceCulture);
            }
        }
        
        public static string MessageComboDataSyncFailed {
            get {
                return ResourceManager.GetString("MessageComboDataSyncFailed", resourceCulture);
            }
        }
        
        public static string MessageConfirmDeleteEchography {
            get {
                return ResourceManager.GetString("MessageConfirmDeleteEchography", resourceCulture);
            }
        }
        
        public static string MessageConfirmDeletePatient {
            get {
                return ResourceManager.GetString("MessageConfirmDeletePatient", resourceCulture);
            }
        }
        
        public static string MessageEchoScoreAuthentication {
            get {
                return ResourceManager.GetString("MessageEchoScoreAuthentication", resourceCulture);
            }
        }
        
        public static string MessageGetEchographyScoreFailed {
            get {
                return ResourceManager.GetString("MessageGetEchographyScoreFailed", resourceCulture);
            }
        }
        
        public static string MessageNoInternetConnection {
            get {
                return ResourceManager.GetString("MessageNoInternetConnection", resourceCulture);
            }
        }
        
        public static string MessageNoInternetConnectionCultureCodeChage {
            get {
                return ResourceManager.GetString("MessageNoInternetConnectionCultureCodeChage", resourceCulture);
            }
        }
        
        public static string MessagePdfNotFound {
            get {
                return ResourceManager.GetString("MessagePdfNotFound", resourceCulture);
            }
        }
        
        public static string MessageSaveFail {
            get {
                return ResourceManager.GetString("MessageSaveFail", resourceCulture);
            }
        }
        
        public static string Next {
            get {
                return ResourceManager.GetString("Next", resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        public static string NoduleGraphicalLocalization_Title {
            get {
                return ResourceManager.GetString("NoduleGraphicalLocalization_Title", resourceCulture);
            }
        }
        
        public static string Ocupation {
            get {
                return ResourceManager.GetString("Ocupation", resourceCulture);
            }
        }
        
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        public static string PathologicalLesions {
            get {
                return ResourceManager.GetString("PathologicalLesions", resourceCulture);
            }
        }
        
        public static string PathologicFocalLesionsInformations {
            get {
                return ResourceManager.GetString("PathologicFocalLesionsInformations", resourceCulture);
            }
        }
        
        public static string Patient {
            get {
                return ResourceManager.GetString("Patient", resourceCulture);
            }
        }
        
        public static string PatientInformations {
            get {
                return ResourceManager.GetString("PatientInformations", resourceCulture);
            }
        }
        
        public static string Patients {
            get {
                return ResourceManager.GetString("Patients", resourceCulture);
            }
        }
        
        public static string PatientsPage_History {
            get {
                return ResourceManager.GetString("PatientsPage_History", resourceCulture);
            }
        }
        
        public static string PatientsPage_SearchPlaceholder {
            get {
                return ResourceManager.GetString("PatientsPage_SearchPlaceholder", resourceCulture);
            }
        }
        
        public static string PdfLeftThyroidVolume {
            get {
                return ResourceManager.GetString("PdfLeftThyroidVolume", resourceCulture);
            }
        }
        
        public static string PdfRightThyroidVolume {
            get {
                return ResourceManager.GetString("PdfRightThyroidVolume", resourceCulture);
            }
        }
        
        public static string PersonalInformations {
            get {
                return ResourceManager.GetString("PersonalInformations", resourceCulture);
            }
        }
        
        public static string PhoneNumber {
            get {
                return ResourceManager.GetString("PhoneNumber", resourceCulture);
            }
        }
        
        public static string PhoneSupport {
            get {
                return ResourceManager.GetString("PhoneSupport", resourceCulture);
            }
        }
        
        public static string PhotosPermissionRequired {
            get {
                return ResourceManager.GetString("PhotosPermissionRequired", resourceCulture);
            }
        }
        
        public static string PostalCode {
            get {
                return ResourceManager.GetString("PostalCode", resourceCulture);
            }
        }
        
        public static string Right {
            get {
                return ResourceManager.GetString("Right", resourceCulture);
            }
        }
        
        public static string Right_cm {
            get {
                return ResourceManager.GetString("Right_cm", resourceCulture);
            }
        }
        
        public static string Right_cm3 {
            get {
                return ResourceManager.GetString("Right_cm3", resourceCulture);
            }
        }
        
        public static string Romanian {
            get {
                return ResourceManager.GetString("Romanian", resourceCulture);
            }
        }
        
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        public static string SettingsPage_Title {
            get {
                return ResourceManager.GetString("SettingsPage_Title", resourceCulture);
            }
        }
        
        public static string SmartThyroid {
            get {
                return ResourceManager.GetString("SmartThyroid", resourceCulture);
            }
        }
        
        public static string State {
            get {
                return ResourceManager.GetString("State", resourceCulture);
            }
        }
        
        public static string StoragePermissionRequired {
            get {
                return ResourceManager.GetString("StoragePermissionRequired", resourceCulture);
            }
        }
        
        public static string StrainRatio {
            get {
                return ResourceManager.GetString("StrainRatio", resourceCulture);
            }
        }
        
        public static string StrainRatio_Rago {
            get {
                return ResourceManager.GetString("StrainRatio_Rago", resourceCulture);
            }
        }
        
        public static string Street {
            get {
                return ResourceManager.GetString("Street", resourceCulture);
            }
        }
        
        public static string Thickness {
            get {
                return ResourceManager.GetString("Thickness", resourceCulture);
            }
        }
        
        public static string Thickness_cm {
            get {
                return ResourceManager.GetString("Thickness_cm", resourceCulture);
            }
        }
        
        public static string ThyroidIsthmusInformations {
            get {
                return ResourceManager.GetString("ThyroidIsthmusInformations", resourceCulture);
            }
        }
        
        public static string Ultrasound {
            get {
                return ResourceManager.GetString("Ultrasound", resourceCulture);
            }
        }
        
        public static string UploadImageFailMessage {
            get {
                return ResourceManager.GetString("UploadImageFailMessage", resourceCulture);
            }
        }
        
        public static string Username {
            get {
                return ResourceManager.GetString("Username", resourceCulture);
            }
        }
        
        public static string View {
            get {
                return ResourceManager.GetString("View", resourceCulture);
            }
        }
        
        public static string ViewPdf {
            get {
                return ResourceManager.GetString("ViewPdf", resourceCulture);
            }
        }
        
        public static string Volume {
            get {
                return ResourceManager.GetString("Volume", resourceCulture);
            }
        }
        
        public static string Volume_cm3 {
            get {
                return ResourceManager.GetString("Volume_cm3", resourceCulture);
            }
        }
        
        public static string Waist_cm {
            get {
                return ResourceManager.GetString("Waist_cm", resourceCulture);
            }
        }
        
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        public static string Weigth_kg {
            get {
                return ResourceManager.GetString("Weigth_kg", resourceCulture);
            }
        }
        
        public static string Width_cm {
            get {
                return ResourceManager.GetString("Width_cm", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
