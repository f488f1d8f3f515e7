/*
 * Declares the local store of patients, their echographies and echography nodules, plus a combo
 * data set that is saved whole and read back per model type. Echographies can be listed for one
 * patient or all at once. Every operation is async except GetDatabasePath.
 */
using garbeRex.Thyroid.Repository.Models;
using garbeRex.Thyroid.Repository.Models.ComboData;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace garbeRex.Thyroid.Repository
{
    public interface IDatabaseRepository
    {
        string GetDatabasePath();
        Task CreateDatabaseAsync();
        Task DeleteComboDataAsync();
        Task DeleteEchographyAsync(int echographyId);
        Task DeleteEchographyNoduleAsync(int id);
        Task DeletePatientAsync(int patientId);
        Task<bool> ExistsComboDataAsync();
        /// <summary>
        /// T must derive from ComboModelBase and have a parameterless constructor, so one call
        /// returns the list for a single combo kind.
        /// </summary>
        Task<List<T>> GetComboDataAsync<T>() where T : ComboModelBase, new();
        Task<Echography> GetEchographyAsync(int echographyId);
        Task<List<Echography>> GetEchographiesAsync(int patientId);
        Task<List<Echography>> GetEchographiesAsync();
        Task<List<Patient>> GetPatientsAsync();
        Task SaveComboDataAsync(ComboData comboData);
        Task SavePatientAsync(Patient patient);
        Task SaveEchographyAsync(Echography echography);
        Task SaveEchographyNoduleAsync(EchographyNodule nodule);
        Task UpdatePatientAsync(Patient patient);
        Task UpdateEchographyAsync(Echography echography);
    }
}
