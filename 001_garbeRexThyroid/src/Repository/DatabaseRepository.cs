/*
 * Persists a thyroid ultrasound app's data in one SQLite file in the app data directory, through a
 * single async connection that every method shares. The data is patients, their echographies, each
 * echography's nodules, and a set of lookup ("combo") tables whose rows are referenced by id from
 * echographies and nodules. CreateDatabaseAsync must run before any other query, because opening
 * the connection creates only the file and no tables. Multi-table writes and cascading deletes
 * each run inside one RunInTransactionAsync block, so they commit or roll back as a unit. Reads
 * load rows and then fill navigation properties with further per-id queries, since the connection
 * does no joins by itself.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using garbeRex.Thyroid.Repository.Models;
using garbeRex.Thyroid.Repository.Models.ComboData;
using garbeRex.Thyroid.Services;
using SQLite;


namespace garbeRex.Thyroid.Repository
{
    public class DatabaseRepository : IDatabaseRepository
    {
        /// <summary>
        /// File name only; the constructor and GetDatabasePath both join it to the app data
        /// directory to get the full path.
        /// </summary>
        private const string DATABASE_NAME = "garbeRexThyroid.db3";

        /// <summary>
        /// Shared by every method; the synchronous connections handed to the RunInTransactionAsync
        /// callbacks come from it.
        /// </summary>
        private readonly SQLiteAsyncConnection _sQLiteAsyncConnection;

        /// <summary>
        /// Kept only so GetDatabasePath can rebuild the path later; the constructor uses its
        /// parameter directly.
        /// </summary>
        private readonly IFileSystemService _fileSystemService;

        public DatabaseRepository(IFileSystemService fileSystemService)
        {
            _fileSystemService = fileSystemService;
            // The directory is read once here; GetDatabasePath asks the service again and matches
            // this path only while the service returns the same directory.
            var databaseFilePath = System.IO.Path.Combine(fileSystemService.GetAppDataDirectory(), DATABASE_NAME);

            // Create makes the file when it is missing, ReadWrite allows writes, and SharedCache
            // opens in SQLite's shared-cache mode; the final true stores DateTime values as ticks.
            _sQLiteAsyncConnection = new SQLiteAsyncConnection(databaseFilePath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.SharedCache, true);
        }

        /// <summary>
        /// Creates the four entity tables (including Physician, which no other method here touches)
        /// and the 25 combo tables in one transaction, so a failure leaves none of this batch
        /// applied.
        /// </summary>
        public async Task CreateDatabaseAsync()
        {
            await _sQLiteAsyncConnection.RunInTransactionAsync(sQLiteConnection =>
            {
                sQLiteConnection.CreateTable<Patient>();
                sQLiteConnection.CreateTable<EchographyNodule>();
                sQLiteConnection.CreateTable<Echography>();
                sQLiteConnection.CreateTable<Physician>();

                sQLiteConnection.CreateTable<EchoDensity>();
                sQLiteConnection.CreateTable<EchoStructure>();
                sQLiteConnection.CreateTable<EchoDopplerColor>();
                sQLiteConnection.CreateTable<EchoPowerDoppler>();
                sQLiteConnection.CreateTable<IsthmusPatologic>();

                sQLiteConnection.CreateTable<NoduleSolidOmogen>();
                sQLiteConnection.CreateTable<NoduleSolidNeomogen>();
                sQLiteConnection.CreateTable<NoduleTransonic>();
                sQLiteConnection.CreateTable<PeripheralContour>();
                sQLiteConnection.CreateTable<NoduleForm>();
                sQLiteConnection.CreateTable<PosteriorFeature>();

                sQLiteConnection.CreateTable<DopplerVascularizationNodule>();
                sQLiteConnection.CreateTable<NoduleMicrocalicifications>();
                sQLiteConnection.CreateTable<ArhitectonicDisorganizationTumor>();

                sQLiteConnection.CreateTable<LocoregionalAdenopathy>();
                sQLiteConnection.CreateTable<NoduleLocalization>();
                sQLiteConnection.CreateTable<AdenopathyEcoStructure>();
                sQLiteConnection.CreateTable<AdenopathyCountour>();
                sQLiteConnection.CreateTable<AdenopathyVascularization>();

                sQLiteConnection.CreateTable<PersonalPatologicHistory>();
                sQLiteConnection.CreateTable<ClinicalExam>();
                sQLiteConnection.CreateTable<HistopathologicalBethesda>();
                sQLiteConnection.CreateTable<Histopathologic>();
                sQLiteConnection.CreateTable<RealTimeElastography>();
                sQLiteConnection.CreateTable<Topography>();

            });
        }

        /// <summary>
        /// Empties the same 25 combo tables that SaveComboDataAsync fills, leaving patients,
        /// echographies, nodules and physicians untouched. Their stored combo ids are kept, so
        /// lookups in FillComboValuesAsync return null until rows with those ids exist again.
        /// </summary>
        public async Task DeleteComboDataAsync()
        {
            await _sQLiteAsyncConnection.RunInTransactionAsync(sQLiteConnection =>
            {
                sQLiteConnection.DeleteAll<EchoDensity>();
                sQLiteConnection.DeleteAll<EchoStructure>();
                sQLiteConnection.DeleteAll<EchoDopplerColor>();
                sQLiteConnection.DeleteAll<EchoPowerDoppler>();
                sQLiteConnection.DeleteAll<IsthmusPatologic>();

                sQLiteConnection.DeleteAll<NoduleSolidOmogen>();
                sQLiteConnection.DeleteAll<NoduleSolidNeomogen>();
                sQLiteConnection.DeleteAll<NoduleTransonic>();
                sQLiteConnection.DeleteAll<PeripheralContour>();
                sQLiteConnection.DeleteAll<NoduleForm>();
                sQLiteConnection.DeleteAll<DopplerVascularizationNodule>();
                sQLiteConnection.DeleteAll<NoduleMicrocalicifications>();
                sQLiteConnection.DeleteAll<ArhitectonicDisorganizationTumor>();
                sQLiteConnection.DeleteAll<LocoregionalAdenopathy>();
                sQLiteConnection.DeleteAll<NoduleLocalization>();
                sQLiteConnection.DeleteAll<AdenopathyEcoStructure>();
                sQLiteConnection.DeleteAll<AdenopathyCountour>();
                sQLiteConnection.DeleteAll<AdenopathyVascularization>();
                sQLiteConnection.DeleteAll<PersonalPatologicHistory>();
                sQLiteConnection.DeleteAll<ClinicalExam>();
                sQLiteConnection.DeleteAll<HistopathologicalBethesda>();
                sQLiteConnection.DeleteAll<Histopathologic>();
                sQLiteConnection.DeleteAll<RealTimeElastography>();
                sQLiteConnection.DeleteAll<PosteriorFeature>();
                sQLiteConnection.DeleteAll<Topography>();
            });
        }

        /// <summary>
        /// Removes a patient together with all of its echographies and their nodules in one
        /// transaction; any failure rolls back the whole cascade.
        /// </summary>
        public async Task DeletePatientAsync(int patientId)
        {
            await _sQLiteAsyncConnection.RunInTransactionAsync(sqlConnection =>
            {
                // Deleting the patient first is harmless, because the echography query below
                // filters on the patientId argument, not on the deleted row. An id with no row
                // deletes nothing and raises no error.
                sqlConnection.Delete<Patient>(patientId);

                var echographies = sqlConnection.Table<Echography>().Where(en => en.PatientId == patientId).ToList();

                foreach (var echography in echographies)
                {
                    // For a patient with 2 echographies of 3 nodules each, this loop issues 2
                    // echography deletes, 2 nodule queries and 6 nodule deletes, all in the same
                    // transaction.
                    sqlConnection.Delete<Echography>(echography.Id);

                    var nodules = sqlConnection.Table<EchographyNodule>().Where(en => en.EchographyId == echography.Id).ToList();

                    foreach (var nodule in nodules)
                    {
                        sqlConnection.Delete<EchographyNodule>(nodule.Id);
                    }
                }
            });
        }

        /// <summary>
        /// Same cascade as the inner loop of DeletePatientAsync, for a single echography; the
        /// patient row stays.
        /// </summary>
        public async Task DeleteEchographyAsync(int echographyId)
        {
            await _sQLiteAsyncConnection.RunInTransactionAsync(sqlConnection =>
            {
                sqlConnection.Delete<Echography>(echographyId);

                var nodules = sqlConnection.Table<EchographyNodule>().Where(en => en.EchographyId == echographyId).ToList();

                foreach (var nodule in nodules)
                {
                    sqlConnection.Delete<EchographyNodule>(nodule.Id);
                }
            });
        }

        /// <summary>
        /// Removes only the nodule row; the parent echography and the combo rows it points to stay.
        /// </summary>
        public async Task DeleteEchographyNoduleAsync(int noduleId)
        {
            await _sQLiteAsyncConnection.DeleteAsync<EchographyNodule>(noduleId);
        }

        /// <summary>
        /// Topography is the last table SaveComboDataAsync inserts into, and that insert runs in
        /// one transaction, so any Topography row means a combo save committed. An empty table
        /// means combo data was never saved or has been cleared.
        /// </summary>
        public async Task<bool> ExistsComboDataAsync()
        {
            var count = await _sQLiteAsyncConnection.Table<Topography>().CountAsync();

            return count > 0;
        }

        /// <summary>
        /// Loads every patient, then runs one count query per patient to set EchographiesCount; 3
        /// patients cost 1 + 3 = 4 queries.
        /// </summary>
        public async Task<List<Patient>> GetPatientsAsync()
        {
            var patients = await _sQLiteAsyncConnection.Table<Patient>().ToListAsync();

            foreach (var patient in patients)
            {
                patient.EchographiesCount = await _sQLiteAsyncConnection.Table<Echography>().CountAsync(e => e.PatientId == patient.Id);
            }

            return patients;
        }

        /// <summary>
        /// FirstOrDefaultAsync yields null when no row has this id, and the next line dereferences
        /// the result, so the method expects an existing echography id.
        /// </summary>
        public async Task<Echography> GetEchographyAsync(int echographyId)
        {
            var echography = await _sQLiteAsyncConnection.Table<Echography>().FirstOrDefaultAsync(e => e.Id == echographyId);

            echography.Patient = await _sQLiteAsyncConnection.Table<Patient>().FirstOrDefaultAsync(p => p.Id == echography.PatientId);

            // Fills lobe, history, result and isthmus lookups plus the full nodule list; the list
            // methods below set only Patient.
            await FillComboValuesAsync(echography);

            return echography;
        }

        /// <summary>
        /// The patient is looked up once and the same instance is assigned to every echography in
        /// the list; with no matching patient each gets null.
        /// </summary>
        public async Task<List<Echography>> GetEchographiesAsync(int patientId)
        {
            var echographies = await _sQLiteAsyncConnection.Table<Echography>().Where(e => e.PatientId == patientId).ToListAsync();
            var patient = await _sQLiteAsyncConnection.Table<Patient>().FirstOrDefaultAsync(p => p.Id == patientId);

            foreach (var echography in echographies)
            {
                echography.Patient = patient;
            }

            return echographies;
        }

        /// <summary>
        /// Unlike the overload above, this runs one patient query per echography, so two
        /// echographies of the same patient receive separate Patient objects.
        /// </summary>
        public async Task<List<Echography>> GetEchographiesAsync()
        {
            var echographies = await _sQLiteAsyncConnection.Table<Echography>().ToListAsync();

            foreach (var echography in echographies)
            {
                echography.Patient = await _sQLiteAsyncConnection.Table<Patient>().FirstOrDefaultAsync(p => p.Id == echography.PatientId);
            }

            return echographies;
        }

        /// <summary>
        /// Inserts every combo list in one outer transaction; the true argument gives each
        /// InsertAll its own transaction, which nests inside the outer one. Topography goes last so
        /// that ExistsComboDataAsync sees rows only after all other lists are written.
        /// </summary>
        public async Task SaveComboDataAsync(Models.ComboData.ComboData comboData)
        {
            await _sQLiteAsyncConnection.RunInTransactionAsync(sqlConnection =>
            {
                sqlConnection.InsertAll(comboData.EchoDensity, true);
                sqlConnection.InsertAll(comboData.EchoStructure, true);
                sqlConnection.InsertAll(comboData.EchoDopplerColor, true);
                sqlConnection.InsertAll(comboData.EchoPowerDoppler, true);
                sqlConnection.InsertAll(comboData.IsthmusPatologic, true);
                sqlConnection.InsertAll(comboData.NoduleSolidOmogen, true);
                sqlConnection.InsertAll(comboData.NoduleSolidNeomogen, true);
                sqlConnection.InsertAll(comboData.NoduleTransonic, true);
                sqlConnection.InsertAll(comboData.PeripheralContour, true);
                sqlConnection.InsertAll(comboData.NoduleForm, true);
                sqlConnection.InsertAll(comboData.DopplerVascularizationNodule, true);
                sqlConnection.InsertAll(comboData.NoduleMicrocalicifications, true);
                sqlConnection.InsertAll(comboData.ArhitectonicDisorganizationTumor, true);
                sqlConnection.InsertAll(comboData.LocoregionalAdenopathy, true);
                sqlConnection.InsertAll(comboData.NoduleLocalization, true);
                sqlConnection.InsertAll(comboData.AdenopathyEcoStructure, true);
                sqlConnection.InsertAll(comboData.AdenopathyCountour, true);
                sqlConnection.InsertAll(comboData.AdenopathyVascularization, true);
                sqlConnection.InsertAll(comboData.PersonalPatologicHistory, true);
                sqlConnection.InsertAll(comboData.ClinicalExam, true);
                sqlConnection.InsertAll(comboData.HistopathologicalBethesda, true);
                sqlConnection.InsertAll(comboData.Histopathologic, true);
                sqlConnection.InsertAll(comboData.RealTimeElastography, true);
                sqlConnection.InsertAll(comboData.PosteriorFeature, true);
                sqlConnection.InsertAll(comboData.Topography, true);

            });
        }

        /// <summary>
        /// Stores an echography with its nodules; if any nodule insert fails, the echography row is
        /// rolled back too.
        /// </summary>
        public async Task SaveEchographyAsync(Echography echography)
        {
            await _sQLiteAsyncConnection.RunInTransactionAsync(sqlConnection =>
            {
                // Must come before the loop: the nodules take echography.Id only after this insert
                // has run. With an auto-increment key that Id is the newly generated row id.
                sqlConnection.Insert(echography);

                foreach (var nodule in echography.Nodules)
                {
                    // Links each nodule to its parent before the bulk insert; FillComboValuesAsync
                    // and the delete methods find nodules only through this EchographyId.
                    nodule.EchographyId = echography.Id;
                }

                sqlConnection.InsertAll(echography.Nodules, true);
            });
        }

        /// <summary>
        /// Adds one nodule on its own; the caller must already have set its EchographyId, since
        /// nothing here assigns it.
        /// </summary>
        public async Task SaveEchographyNoduleAsync(EchographyNodule nodule)
        {
            await _sQLiteAsyncConnection.InsertAsync(nodule);
        }

        public async Task SavePatientAsync(Patient patient)
        {
            await _sQLiteAsyncConnection.InsertAsync(patient);
        }

        /// <summary>
        /// Update and UpdateAll issue UPDATE statements keyed by primary key, so a nodule with no
        /// row yet is not inserted here, and nodules dropped from the list keep their rows. Both
        /// updates commit together or not at all.
        /// </summary>
        public async Task UpdateEchographyAsync(Echography echography)
        {
            await _sQLiteAsyncConnection.RunInTransactionAsync(sqlConnection =>
            {
                sqlConnection.Update(echography);
                sqlConnection.UpdateAll(echography.Nodules, true);
            });
        }

        /// <summary>
        /// Matches on the primary key; a patient never inserted affects no row.
        /// </summary>
        public async Task UpdatePatientAsync(Patient patient)
        {
            await _sQLiteAsyncConnection.UpdateAsync(patient);
        }

        /// <summary>
        /// Resolves each stored foreign-key id into its lookup object with one query per property;
        /// an id that matches no row leaves that property null. For an echography with 2 nodules
        /// this makes 13 echography-level queries, 1 nodule query and 2 × 16 nodule queries, 46 in
        /// all.
        /// </summary>
        private async Task FillComboValuesAsync(Echography echography)
        {
            echography.PersonalPatologicHistory = await _sQLiteAsyncConnection.Table<PersonalPatologicHistory>().FirstOrDefaultAsync(p => p.Id == echography.PersonalPatologicHistoryId);
            echography.ClinicalExam = await _sQLiteAsyncConnection.Table<ClinicalExam>().FirstOrDefaultAsync(p => p.Id == echography.ClinicalExamId);

            // Right and left lobes read the same four tables with different ids, so each side gets
            // its own object even when both ids are equal.
            echography.RightEchoDensity = await _sQLiteAsyncConnection.Table<EchoDensity>().FirstOrDefaultAsync(p => p.Id == echography.RightLobeEcoDensityId);
            echography.RightEchoStructure = await _sQLiteAsyncConnection.Table<EchoStructure>().FirstOrDefaultAsync(p => p.Id == echography.RightLobeEcoStructureId);
            echography.RightEchoPowerDoppler = await _sQLiteAsyncConnection.Table<EchoPowerDoppler>().FirstOrDefaultAsync(p => p.Id == echography.RightLobePowerDopplerId);
            echography.RightEchoDopplerColor = await _sQLiteAsyncConnection.Table<EchoDopplerColor>().FirstOrDefaultAsync(p => p.Id == echography.RightLobeDopplerColorId);

            echography.LeftEchoDensity = await _sQLiteAsyncConnection.Table<EchoDensity>().FirstOrDefaultAsync(p => p.Id == echography.LeftLobeEcoDensityId);
            echography.LeftEchoStructure = await _sQLiteAsyncConnection.Table<EchoStructure>().FirstOrDefaultAsync(p => p.Id == echography.LeftLobeEcoStructureId);
            echography.LeftEchoPowerDoppler = await _sQLiteAsyncConnection.Table<EchoPowerDoppler>().FirstOrDefaultAsync(p => p.Id == echography.LeftLobePowerDopplerId);
            echography.LeftEchoDopplerColor = await _sQLiteAsyncConnection.Table<EchoDopplerColor>().FirstOrDefaultAsync(p => p.Id == echography.LeftLobeDopplerColorId);

            echography.HistopathologicalBethesda = await _sQLiteAsyncConnection.Table<HistopathologicalBethesda>().FirstOrDefaultAsync(p => p.Id == echography.BethesdaResultId);
            echography.Histopathologic = await _sQLiteAsyncConnection.Table<Histopathologic>().FirstOrDefaultAsync(p => p.Id == echography.HistoPathologicResultId);

            echography.IsthmusPatologic = await _sQLiteAsyncConnection.Table<IsthmusPatologic>().FirstOrDefaultAsync(p => p.Id == echography.IsthmusPatologicId);

            // Replaces whatever Nodules list the object held with the stored rows, so unsaved
            // in-memory nodules are dropped from this instance.
            echography.Nodules = await _sQLiteAsyncConnection.Table<EchographyNodule>().Where(en => en.EchographyId == echography.Id).ToListAsync();

            // Each nodule's sixteen lookups run one after another on the shared connection, so
            // loading time grows linearly with the nodule count.
            foreach (var echographyNodule in echography.Nodules)
            {
                echographyNodule.NoduleSolidOmogen = await _sQLiteAsyncConnection.Table<NoduleSolidOmogen>().FirstOrDefaultAsync(p => p.Id == echographyNodule.NoduleSolidOmogenId);
                echographyNodule.NoduleSolidNeomogen = await _sQLiteAsyncConnection.Table<NoduleSolidNeomogen>().FirstOrDefaultAsync(p => p.Id == echographyNodule.NoduleSolidNeomogenId);
                echographyNodule.NoduleTransonic = await _sQLiteAsyncConnection.Table<NoduleTransonic>().FirstOrDefaultAsync(p => p.Id == echographyNodule.NoduleTransonicId);
                echographyNodule.RealTimeElastography = await _sQLiteAsyncConnection.Table<RealTimeElastography>().FirstOrDefaultAsync(p => p.Id == echographyNodule.RealTimeElestographyId);
                echographyNodule.Topography = await _sQLiteAsyncConnection.Table<Topography>().FirstOrDefaultAsync(p => p.Id == echographyNodule.TopographyId);
                echographyNodule.PeripheralContour = await _sQLiteAsyncConnection.Table<PeripheralContour>().FirstOrDefaultAsync(p => p.Id == echographyNodule.PeripheralContourId);
                echographyNodule.NoduleForm = await _sQLiteAsyncConnection.Table<NoduleForm>().FirstOrDefaultAsync(p => p.Id == echographyNodule.NoduleFormId);
                echographyNodule.PosteriorFeature = await _sQLiteAsyncConnection.Table<PosteriorFeature>().FirstOrDefaultAsync(p => p.Id == echographyNodule.PosteriorFeatureId);
                echographyNodule.DopplerVascularizationNodule = await _sQLiteAsyncConnection.Table<DopplerVascularizationNodule>().FirstOrDefaultAsync(p => p.Id == echographyNodule.DopplerVascularizationNoduleId);
                echographyNodule.NoduleMicrocalicifications = await _sQLiteAsyncConnection.Table<NoduleMicrocalicifications>().FirstOrDefaultAsync(p => p.Id == echographyNodule.NoduleMicrocalicificationsId);
                echographyNodule.ArhitectonicDisorganizationTumor = await _sQLiteAsyncConnection.Table<ArhitectonicDisorganizationTumor>().FirstOrDefaultAsync(p => p.Id == echographyNodule.ArhitectonicDisorganizationTumorId);
                echographyNodule.LocoregionalAdenopathy = await _sQLiteAsyncConnection.Table<LocoregionalAdenopathy>().FirstOrDefaultAsync(p => p.Id == echographyNodule.LocoregionalAdenopathyId);
                echographyNodule.NoduleLocalization = await _sQLiteAsyncConnection.Table<NoduleLocalization>().FirstOrDefaultAsync(p => p.Id == echographyNodule.NoduleLocalizationId);
                echographyNodule.AdenopathyEcoStructure = await _sQLiteAsyncConnection.Table<AdenopathyEcoStructure>().FirstOrDefaultAsync(p => p.Id == echographyNodule.AdenopathyEcoStructureId);
                echographyNodule.AdenopathyCountour = await _sQLiteAsyncConnection.Table<AdenopathyCountour>().FirstOrDefaultAsync(p => p.Id == echographyNodule.AdenopathyCountourId);
                echographyNodule.AdenopathyVascularization = await _sQLiteAsyncConnection.Table<AdenopathyVascularization>().FirstOrDefaultAsync(p => p.Id == echographyNodule.AdenopathyVascularizationId);
            }


        }

        /// <summary>
        /// Returns every row of one combo table sorted in SQL by the Name column; the
        /// ComboModelBase constraint supplies Name, and new() is what Table&lt;T&gt; requires.
        /// </summary>
        public async Task<List<T>> GetComboDataAsync<T>() where T : ComboModelBase, new()
        {
            return await _sQLiteAsyncConnection.Table<T>().OrderBy(c => c.Name).ToListAsync();
        }

        /// <summary>
        /// Recomputes the path instead of storing it, asking the file system service for the
        /// directory on each call.
        /// </summary>
        public string GetDatabasePath()
        {
            return System.IO.Path.Combine(_fileSystemService.GetAppDataDirectory(), DATABASE_NAME);
        }
    }
}
