/*
 * Builds an in-memory ComboData holding the fixed pick lists of the thyroid echography form, where
 * each list is a set of entries with an integer Id and a display Name. Each private factory method
 * creates a brand-new List every time it is called. GetMockComboData calls every factory once and
 * assigns each result to the matching ComboData property. The topography lists are the one
 * exception: the left and right lists are joined into a single list before being stored. No state
 * is kept between calls, so each call to GetMockComboData returns an independent object graph that
 * a caller may change freely.
 */
using System.Collections.Generic;
using garbeRex.Thyroid.Repository.Models.ComboData;

namespace garbeRex.Thyroid.Repository
{
    /// <summary>
    /// A static holder with no fields, so nothing is cached and every list is rebuilt on demand;
    /// GetMockComboData is the only public member. Across all the lists shown, no two entries share
    /// an Id, even in different categories, so an Id alone picks out one entry anywhere in the
    /// combined data. Any new entry needs an Id not already taken here; 23 and 165 to 167, for
    /// example, are unused. Lists are not always in Id order: the peripheral contour list runs 25,
    /// 27, 26 and the loco-regional adenopathy list runs 38, 37, 62.
    /// </summary>
    public static class MockComboData
    {
        #region Thyroid Echography Form

        // THYROID ECHOGRAPHY - ECHOSTRUCTURE SECTION
        private static List<EchoDensity> GetEchoDensities() => new List<EchoDensity>()
        {
            new EchoDensity { Id = 1,Name = "ISOECHOIC (NORMAL)"},
            new EchoDensity { Id = 2,Name = "HYPERECHOIC (BRIGHTER)"},
            new EchoDensity { Id = 3,Name = "HYPOECHOIC (DARKER)"},           
        };

        /// <summary>
        /// Ids 4 to 8 continue straight on from the echo density Ids 1 to 3, so these lists share
        /// one numbering run. The Doppler color list (9 to 11) and the power Doppler list (12 to
        /// 14) that follow continue the same run. Ids are written as literals beside each Name and
        /// are not derived from list position. Changing a Name or reordering entries therefore
        /// leaves every Id untouched, while changing an Id changes which number represents that
        /// entry.
        /// </summary>
        private static List<EchoStructure> GetEchoStructures() => new List<EchoStructure>()
        {
            new EchoStructure{ Id = 4,Name = "HOMOGENEOUS"},
            new EchoStructure{ Id = 5,Name = "INHOMOGENEOUS"},
            new EchoStructure{ Id = 6,Name = "MIXED"},
            new EchoStructure{ Id = 7,Name = "MACRONDULARA"},
            new EchoStructure{ Id = 8,Name = "MICRONODULAR"},
            
        };

        // THYROID ECHOGRAPHY - DOPPLER COLOR SECTION
        private static List<EchoDopplerColor> GetDopplerColor() => new List<EchoDopplerColor>()
        {
            new EchoDopplerColor{ Id = 9,Name = "NORMAL"},
            new EchoDopplerColor{ Id = 10,Name = "INCREASED"},
            new EchoDopplerColor{ Id = 11,Name = "DECREASED"},
            
        };

        // THYROID ECHOGRAPHY POWER DOPPLER SECTION
        private static List<EchoPowerDoppler> GetPowerDoppler() => new List<EchoPowerDoppler>()
        {
            new EchoPowerDoppler{ Id = 12,Name = "NORMAL"},
            new EchoPowerDoppler{ Id = 13,Name = "INCREASED"},
            new EchoPowerDoppler{ Id = 14,Name = "DECREASED"},
            
        };

        // THYROID ECHOGRAPHY - NODULES SONOGRAPHIC ASSESSMENT - PATOLOGIC FEATURES - ISMUS PATOLOGIC
        private static List<IsthmusPatologic> GetIsthmusPatologic() => new List<IsthmusPatologic>()
        {
            new IsthmusPatologic { Id = 93, Name = "DIFFUSE LESION"},
            new IsthmusPatologic { Id = 94, Name = "NODULAR LESION"},
        };

        // THYROID ECHOGRAPHY NODULES SONOGRAPHIC ASSESSMENT - STRUCTURE SUCTION
        // SOLID NODULE - OMOGEN
        private static List<NoduleSolidOmogen> GetNoduleSolidOmogen() => new List<NoduleSolidOmogen>()
        {
            new NoduleSolidOmogen { Id = 15, Name = "ABSENT"},
            new NoduleSolidOmogen { Id = 16, Name = "ISOECHOIC (NORMAL)"},
            new NoduleSolidOmogen { Id = 17, Name = "HYPOECHOIC (DARKER)"},
            new NoduleSolidOmogen { Id = 18, Name = "HYPERECHOIC (BRIGHTER)"},
            new NoduleSolidOmogen { Id = 163, Name = "VERY HYPOECHOIC"},
        };

        // SOLID NODULE - NEOMOGEN
        private static List<NoduleSolidNeomogen> GetNoduleSolidNeomogen() => new List<NoduleSolidNeomogen>()
        {
            new NoduleSolidNeomogen { Id = 19, Name = "ABSENT"},
            new NoduleSolidNeomogen { Id = 20, Name = "ISOECHOIC (NORMAL)"},
            new NoduleSolidNeomogen { Id = 21, Name = "HYPOECHOIC (DARKER)"},
            new NoduleSolidNeomogen { Id = 22, Name = "HYPERECHOIC (BRIGHTER)"},
            new NoduleSolidNeomogen { Id = 164, Name = "VERY HYPOECHOIC"},
        };

        // PARTIAL CYSTIC - SPONGIFORM NODULE
        private static List<NoduleTransonic> GetNodulTransonic() => new List<NoduleTransonic>()
        {
            new NoduleTransonic { Id = 24, Name = "PRESENT"},
            new NoduleTransonic { Id = 152, Name = "PURELY CYSTIC"},
            new NoduleTransonic { Id = 153, Name = "SPONGIFORM"},
            new NoduleTransonic { Id = 154, Name = "MIXED CYSTIC/SOLID"},
        };

        // THYROID ECHOGRAPHY NODULES SONOGRAPHIC ASSESSMENT - PERIPHERAL CONTOUR
        private static List<PeripheralContour> GetPeripheralContour() => new List<PeripheralContour>()
        {
            new PeripheralContour{ Id = 25, Name = "REGULAR"},
            new PeripheralContour{ Id = 27, Name = "HALO AROUND THE NODULE"},
            new PeripheralContour{ Id = 26, Name = "IRREGULAR. POLYCYCLIC. STELLATE"},          
        };

        // THYROID ECHOGRAPHY NODULES SONOGRAPHIC ASSESSMENT - NODULE FORM
        private static List<NoduleForm> GetNoduleForms() => new List<NoduleForm>()
        {
            new NoduleForm { Id = 28, Name = "ROUND"},
            new NoduleForm { Id = 29, Name = "OVAL – MORE WIDER THAN TALL"},
            new NoduleForm { Id = 30, Name = "MORE TALLER THAN WIDE"},

        };

        // THYROID ECHOGRAPHY NODULES SONOGRAPHIC ASSESSMENT -NATURE SECTION - DOPPLER VASCULARIZATION
        private static List<DopplerVascularizationNodule> GetDopplerVascularizationNodule() => new List<DopplerVascularizationNodule>()
        {
            new DopplerVascularizationNodule { Id = 34, Name = "TYPE 1 (ABSENCE OF VASCULATURE BOTH CENTRAL AND PERIPHERAL)"},
            new DopplerVascularizationNodule { Id = 35, Name = "TYPE 2 (EXISTING PERIPHERAL VASCULAR FLOW)"},
            new DopplerVascularizationNodule { Id = 36, Name = "TYPE 3 (THE EXISTENCE OF BLOOD FLOW BOTH CENTRALLY AND PERIPHERALLY)"},
        };

        // THYROID ECHOGRAPHY NODULES SONOGRAPHIC ASSESSMENT -NATURE SECTION - SONOGRAPHIC FEATURES OF MALIGNANCY - MICROCALICIFICATIONS
        private static List<NoduleMicrocalicifications> GetNoduleMicrocalicifications() => new List<NoduleMicrocalicifications>()
        {
            new NoduleMicrocalicifications { Id = 31, Name = "PRESENCE OF  MICROCALCIFICATIONS"},
            new NoduleMicrocalicifications { Id = 32, Name = "ABSENT"},
            new NoduleMicrocalicifications { Id = 33, Name = "MACROCALCIFICATIONS – EGGSHELL – COMET TAIL SIGN"},
        };

        // THYROID ECHOGRAPHY NODULES SONOGRAPHIC ASSESSMENT -NATURE SECTION - SONOGRAPHIC FEATURES OF MALIGNANCY - ARHITECTONIC DISORGANIZATION OF THE TUMOR
        private static List<ArhitectonicDisorganizationTumor> GetArhitectonicDisorganizationTumor() => new List<ArhitectonicDisorganizationTumor>()
        {
            new ArhitectonicDisorganizationTumor { Id = 63, Name = "HOMOGENEOUS WITH ABSENCE OF NECROSIS, HEMORRHAGE AND TUMOR " +
                "CALCIFICATIONS (FRACTAL DIMENSION UNDER 1.7)"},
            new ArhitectonicDisorganizationTumor { Id = 64, Name = "CENTRAL HOMOGENEOUS BUT WITH TUMBLING PERIPHERAL - BEING " +
                "PRESENT NECROSIS AND CALCIFICATION PERIPHERALS. (FRACTAL DIMENSION BETWEEN 1.7-1.8)"},
            new ArhitectonicDisorganizationTumor { Id = 65, Name = "INHOMOGENEOUS WITH THE PRESENCE OF NECROSIS, HEMORRHAGE, AND " +
                "CALCIFICATIONS, BOTH CENTRALLY AND " +
                "PERIPHERALLY. (FRACTAL DIMENSION OVER 1.8)"},
        };

        // THYROID ECHOGRAPHY NODULES SONOGRAPHIC ASSESSMENT -NATURE SECTION - SONOGRAPHIC FEATURES OF MALIGNANCY - 
        // LOCO-REGIONAL ADENOPATHY
        private static List<LocoregionalAdenopathy> GetLocoregionalAdenopathy() => new List<LocoregionalAdenopathy>()
        {
            new LocoregionalAdenopathy { Id = 38, Name = "ABSENT OR  PRESENCE OF A LYMPH NODE, SMALL, OVAL, HOMOGENEOUS, AVASCULAR"},
            new LocoregionalAdenopathy { Id = 37, Name = "THE PRESENCE OF LYMPH NODULES, OVER 5 MM,   " +
                "HYPOECHOGENIC, OVAL, INHOMOGENEOUS, WITH A SINGLE VASCULAR POLE"},
            new LocoregionalAdenopathy { Id = 62, Name = "THE PRESENCE OF LYMPH NODULES, OVER 5 MM, ROUND,  " +
                "INHOMOGENEOUS, ROUGH, WITH MULTIPLE VASCULAR POLES - THE SPIDER"},
        };

        // THYROID ECHOGRAPHY NODULES SONOGRAPHIC ASSESSMENT -NATURE SECTION - SONOGRAPHIC FEATURES OF MALIGNANCY - 
        // NODULE LOCALIZATION
        private static List<NoduleLocalization> GetNoduleLocalizations() => new List<NoduleLocalization>()
        {
            new NoduleLocalization { Id = 39, Name = "LATEROCERVICAL, ANTERIOR CERVICAL, POSTERIOR CERVICAL OR OCCIPITAL NODES"},
            new NoduleLocalization { Id = 40, Name = "SUPRACLAVICULAR OR SUBMANDIBULAR NODES"},
            new NoduleLocalization { Id = 41, Name = "AXILLARY NODES"},
        };

        


        // THYROID ECHOGRAPHY NODULES SONOGRAPHIC ASSESSMENT ADENOPATHY ULTRASTRUCTURE
        private static List<AdenopathyEcoStructure> GetAdenopathyEcoStructure() => new List<AdenopathyEcoStructure>()
        {
            new AdenopathyEcoStructure { Id = 42, Name = "HOMOGENEOUS"},
            new AdenopathyEcoStructure { Id = 43, Name = "INHOMOGENEOUS"},
        };

        // THYROID ECHOGRAPHY NODULES SONOGRAPHIC ASSESSMENT ADENOPATHY CONTOUR
        private static List<AdenopathyCountour> GetAdenopathyCountour() => new List<AdenopathyCountour>()
        {
            new AdenopathyCountour { Id = 44, Name = "DETERMINED"},
            new AdenopathyCountour { Id = 45, Name = "DIMMABLE"},
        };

        // THYROID ECHOGRAPHY NODULES SONOGRAPHIC ASSESSMENT ADENOPATHY VASCULARIZATION
        private static List<AdenopathyVascularization> GetAdenopathyVascularization() => new List<AdenopathyVascularization>()
        {
            new AdenopathyVascularization { Id = 46, Name = "NORMAL"},
            new AdenopathyVascularization { Id = 47, Name = "INCREASED"},
            new AdenopathyVascularization { Id = 48, Name = "DECREASED"},
        };

        // THYROID ECHOGRAPHY - RISK FACTOR SECTION - PERSONAL PATOLOGIC HISTORY
        private static List<PersonalPatologicHistory> GetPersonalPatologicHistory() => new List<PersonalPatologicHistory>()
        {
            new PersonalPatologicHistory { Id = 134, Name = "History of thyroid cancer in one or more first-degree relatives"},
            new PersonalPatologicHistory { Id = 135, Name = "Exposure to ionizing radiation (e.g., external beam radiation)"},
            new PersonalPatologicHistory { Id = 136, Name = "Exposure to chemical or biological risk factors"},
            new PersonalPatologicHistory { Id = 137, Name = "Prior hemithyroidectomy with the discovery of thyroid cancer"},
            new PersonalPatologicHistory { Id = 138, Name = "Extremes of age (i.e. under 15 or older than 60)"},
            new PersonalPatologicHistory { Id = 139, Name = "Deficient and/or excess dietary iodine or  use of drugs who containing iodine"},
            new PersonalPatologicHistory { Id = 140, Name = "The persistence of dysphonia, dysphagia or dyspnea without a stated cause"},
            new PersonalPatologicHistory { Id = 141, Name = "Hoarseness due to vocal cord paralysis"},
            new PersonalPatologicHistory { Id = 142, Name = "Sensitivity prolonged throat or a sore throat"},
            new PersonalPatologicHistory { Id = 143, Name = "Symptoms suggestive of hyperthyroidism / hypothyroidism"},
            new PersonalPatologicHistory { Id = 144, Name = "Smoking, chronic alcoholism, and unbalanced diet"},
        };

        // THYROID ECHOGRAPHY - RISK FACTOR SECTION - CLINICAL EXAM
        private static List<ClinicalExam> GetClinicalExams() => new List<ClinicalExam>()
        {
            new ClinicalExam{ Id = 146, Name = "Diffusse or localized swelling of the anterior cervical region of the neck"},
            new ClinicalExam{ Id = 147, Name = "Firm, irregular and fixed thyroid nodule"},
            new ClinicalExam{ Id = 148, Name = "Tumour invasion into adjacent structures"},
            new ClinicalExam{ Id = 149, Name = "Rapid growth (evidence of nodule growth either sonographically or on palpation)"},
            new ClinicalExam{ Id = 150, Name = "The prolongue presence of abnormal lymph nodes"},
            new ClinicalExam{ Id = 151, Name = "Cervical lymphadenopathy"},
        };

        // THYROID ECHOGRAPHY - EVALUATION SECTION - HISTOPATHOLOGIC-BETHESDA SYSTEM
        private static List<HistopathologicalBethesda> GetHistopathologicalBethesda() => new List<HistopathologicalBethesda>()
        {
            new HistopathologicalBethesda { Id = 66, Name = "NONDIAGNOSTIC OR UNSATISFACTORY"},
            new HistopathologicalBethesda { Id = 67, Name = "I. BENIGN"},
            new HistopathologicalBethesda { Id = 68, Name = "II. ATYPIA OF UNDETERMINED SIGNIFICANCE OR FOLLICULAR LESION OF UNDETERMINED SIGNIFICANCE"},
            new HistopathologicalBethesda { Id = 69, Name = "III. FOLLICULAR NEOPLASM OR SUSPICIOUS FOR A FOLLICULAR NEOPLASM"},
            new HistopathologicalBethesda { Id = 70, Name = "IV. SUSPICIOUS FOR MALIGNANCY"},
            new HistopathologicalBethesda { Id = 71, Name = "V. MALIGNANT"},
        };

        // THYROID ECHOGRAPHY - EVALUATION SECTION - HISTOPATOLOGIC 
        private static List<Histopathologic> GetHistopathologic() => new List<Histopathologic>()
        {
            new Histopathologic { Id = 96, Name = "MICRONODULAR GOITER"},
            new Histopathologic { Id = 97, Name = "CHRONIC LYMPHOCITAR THYROIDITIS"},
            new Histopathologic { Id = 98, Name = "THYROIDIAN CYST"},
            new Histopathologic { Id = 99, Name = "FOLICULAR ADENOMA"},
            new Histopathologic { Id = 100, Name = "SUBACUT THYROIDITIS"},
            new Histopathologic { Id = 101, Name = "PAPILAR CARCINOMA"},
            new Histopathologic { Id = 102, Name = "FOLICULAR CARCINOMA"},
            new Histopathologic { Id = 103, Name = "HURTHLE CELL CARCINOMA"},
            new Histopathologic { Id = 104, Name = "UNDIFERENTIATE CARCINOMA (GRADING 4)"},
            new Histopathologic { Id = 105, Name = "MEDULLAR CARCINOMA"},
            new Histopathologic { Id = 106, Name = "ANAPLASTIC CARCINOMA"},
            new Histopathologic { Id = 107, Name = "LYMPHOMA"},
            new Histopathologic { Id = 108, Name = "SARCOMA TERATOMA"},
            new Histopathologic { Id = 109, Name = "METHASTASIS"},
        };

        // THYROID ECHOGRAPHY - EVALUATION SECTION - REAL TIME ELASTOGRAPHY
        private static List<RealTimeElastography> GetRealTimeElastography() => new List<RealTimeElastography>()
        {
            new RealTimeElastography { Id = 57, Name = "EVEN STRAIN OR ELASTICITY IN THE ENTIRE LESION (SOFT STIFFNESS) - (RAGO 1)"},
            new RealTimeElastography { Id = 58, Name = "STRAIN OR ELASTICITY IN MOST OF THE LESION WITH SOME AREAS OF " +
                "NO STRAIN (SOFT STIFFNESS) - (RAGO 2)"},
            new RealTimeElastography { Id = 59, Name = "STRAIN OR ELASTICITY AT THE PERIPHERAL PART OF THE LESION SPARING THE " +
                "CENTRAL PART OF THE LESION (MEDIUM STIFNESS) - (RAGO 3)"},
            new RealTimeElastography { Id = 60, Name = "NO STRAIN OR ELASTICITY IN THE ENTIRE LESION (HARD STIFFNESS) - (RAGO 4)"},
            new RealTimeElastography { Id = 61, Name = "NO STRAIN OR ELASTICITY IN THE ENTIRE LESION OR IN THE " +
                "SURROUNDING AREA (HARD STIFFNESS) - (RAGO 5)"},
        };

        // THYROID ECHOGRAPHY - ECHOSTRUCTURE SECTION
        private static List<PosteriorFeature> GetPosteriorFeatures() => new List<PosteriorFeature>()
        {
            new PosteriorFeature{ Id = 168, Name = ""},
            new PosteriorFeature{ Id = 169, Name = "ABSENT"},
            new PosteriorFeature { Id = 170, Name = "ENHANCEMENT"},
            new PosteriorFeature{ Id = 171, Name = "SHADOWING"},
            new PosteriorFeature { Id = 172, Name = "COMBINED PATTERN"}
        };

        // THYROID ECHOGRAPHY - ECHOSTRUCTURE SECTION
        private static List<Topography> GetTopographyRight() => new List<Topography>()
        {
            new Topography{ Id = 198, Name = ""},
            new Topography { Id = 199, Name = "Latero-superior(UOQ)"},
            new Topography { Id = 200, Name = "Latero-mijlociu(MOQ)"},
            new Topography { Id = 201, Name = "Latero-inferior(LOQ)"},
            new Topography { Id = 202, Name = "Mediano-superior(UIQ)"},
            new Topography { Id = 203, Name = "Mediano-mijlociu(MIQ)"},
            new Topography { Id = 204, Name = "Mediano-inferior(LIQ)"},
            new Topography { Id = 205, Name = "Istm dreapta"},
        };

        // THYROID ECHOGRAPHY - ECHOSTRUCTURE SECTION
        private static List<Topography> GetTopographyLeft() => new List<Topography>()
        {
            new Topography{ Id = 206, Name = ""},
            new Topography { Id = 207, Name = "Latero-superior(UOQ)"},
            new Topography { Id = 208, Name = "Latero-mijlociu(MOQ)"},
            new Topography { Id = 209, Name = "Latero-inferior(LOQ)"},
            new Topography { Id = 210, Name = "Mediano-superior(UIQ)"},
            new Topography { Id = 211, Name = "Mediano-mijlociu(MIQ)"},
            new Topography { Id = 212, Name = "Mediano-inferior(LIQ)"},
            new Topography { Id = 213, Name = "Istm stanga"},
        };

        #endregion

        /// <summary>
        /// Produces a new ComboData on each call by invoking every private list factory once. Those
        /// factories allocate fresh lists, so two calls never hand out the same list instance.
        /// Adding, removing or editing entries in one result therefore has no effect on a later
        /// call, which again yields the full fixed data. The work is pure object construction:
        /// there is no I/O and no shared state, so calls may be repeated in any order.
        /// </summary>
        public static ComboData GetMockComboData()
        {
            // The object initializer assigns 24 properties, one per category, ending with
            // PosteriorFeature, whose list starts with entry 168 carrying an empty Name.
            // Topography is left out here because its value is built from two factories and needs
            // an AddRange step, which an initializer expression cannot hold. It is set after the
            // initializer completes. Until then, comboData.Topography holds whatever the ComboData
            // constructor gives it.
            var comboData = new ComboData()
            {
                EchoDensity = GetEchoDensities(),
                EchoStructure = GetEchoStructures(),
                EchoDopplerColor = GetDopplerColor(),
                EchoPowerDoppler = GetPowerDoppler(),
                IsthmusPatologic = GetIsthmusPatologic(),
                NoduleSolidOmogen = GetNoduleSolidOmogen(),
                NoduleSolidNeomogen = GetNoduleSolidNeomogen(),
                NoduleTransonic = GetNodulTransonic(),
                PeripheralContour = GetPeripheralContour(),
                NoduleForm = GetNoduleForms(),
                DopplerVascularizationNodule = GetDopplerVascularizationNodule(),
                NoduleMicrocalicifications = GetNoduleMicrocalicifications(),
                ArhitectonicDisorganizationTumor = GetArhitectonicDisorganizationTumor(),
                LocoregionalAdenopathy = GetLocoregionalAdenopathy(),
                NoduleLocalization = GetNoduleLocalizations(),               
                AdenopathyEcoStructure = GetAdenopathyEcoStructure(),
                AdenopathyCountour = GetAdenopathyCountour(),
                AdenopathyVascularization = GetAdenopathyVascularization(),
                PersonalPatologicHistory = GetPersonalPatologicHistory(),
                ClinicalExam = GetClinicalExams(),
                HistopathologicalBethesda = GetHistopathologicalBethesda(),
                Histopathologic = GetHistopathologic(),
                RealTimeElastography = GetRealTimeElastography(),
                PosteriorFeature = GetPosteriorFeatures(),
                
            };

            // The left list (Ids 206 to 213) is taken first and used as the accumulator. As a
            // result, every left entry comes before every right entry in the combined list, even
            // though the right Ids (198 to 205) are lower. GetTopographyLeft returns a freshly
            // built list, so appending to it here changes no data held anywhere else.
            var topographies = GetTopographyLeft();
            // After AddRange the list holds 16 entries: 8 left, then 8 right. Each side
            // contributes one entry with an empty Name (206 from the left, 198 from the right), so
            // the combined list holds two such entries. Most Names repeat on both sides. Only the
            // Id range, or the last entry of each half, Istm stanga (213) and Istm dreapta (205),
            // tells the two sides apart.
            topographies.AddRange(GetTopographyRight());
            // Assigning after the initializer is what puts both sides into the single Topography
            // property. Without the AddRange call above, only the left entries would be stored
            // here.
            comboData.Topography = topographies;

            // The returned object refers directly to the lists built above, with no further copies
            // made. Changes a caller makes affect this instance only.
            return comboData;
        }
    }
}
