/*
 * Implements IDatabaseRepository with in-memory answers instead of a store. ExistsComboDataAsync
 * and GetPatientsAsync are the only members that return values, both as already-completed tasks.
 * Every other member throws NotImplementedException as soon as it is called, before any task is
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using garbeRex.Thyroid.Repository.Models;
using garbeRex.Thyroid.Repository.Models.ComboData;

namespace garbeRex.Thyroid.Repository
{
    public class MockDbRepository : IDatabaseRepository
    {
        public Task CreateDatabaseAsync()
        {
            throw new NotImplementedException();
        }

        public Task DeleteComboDataAsync()
        {
            throw new NotImplementedException();
        }

        public Task DeleteEchographyAsync(int echographyId)
        {
            throw new NotImplementedException();
        }

        public Task DeleteEchographyNoduleAsync(int id)
        {
            throw new NotImplementedException();
        }

        public Task DeletePatientAsync(int patientId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns a completed task holding true without checking any storage, so the answer is the
        /// same on every call.
        /// </summary>
        public Task<bool> ExistsComboDataAsync()
        {
            return Task.FromResult(true);
        }

        public Task<List<T>> GetComboDataAsync<T>() where T : ComboModelBase, new()
        {
            throw new NotImplementedException();
        }

        public string GetDatabasePath()
        {
            throw new NotImplementedException();
        }

        public Task<List<Echography>> GetEchographiesAsync(int patientId)
        {
            throw new NotImplementedException();
        }

        public Task<List<Echography>> GetEchographiesAsync()
        {
            throw new NotImplementedException();
        }

        public Task<Echography> GetEchographyAsync(int echographyId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Builds a new list on every call, so callers may modify the result without affecting
        /// later calls.
        /// </summary>
        public Task<List<Patient>> GetPatientsAsync()
        {
            var patients = new List<Patient>();
            // Produces 200 patients with Ids 0 through 199; the loop bound is the only thing
            // fixing that count.
            for (int i = 0; i < 200; i++)
            {
                // Only Id and FirstName are set, so FirstName runs "first name 0", "first name 1"
                // and so on, and every other Patient property keeps its default value.
                patients.Add(new Patient() { Id = i, FirstName = $"first name {i}" });
            }

            return Task.FromResult(patients);
        }

        public Task SaveComboDataAsync(Models.ComboData.ComboData comboData)
        {
            throw new NotImplementedException();
        }

        public Task SaveEchographyAsync(Echography echography)
        {
            throw new NotImplementedException();
        }

        public Task SaveEchographyNoduleAsync(EchographyNodule nodule)
        {
            throw new NotImplementedException();
        }

        public Task SavePatientAsync(Patient patient)
        {
            throw new NotImplementedException();
        }

        public Task UpdateEchographyAsync(Echography echography)
        {
            throw new NotImplementedException();
        }

        public Task UpdatePatientAsync(Patient patient)
        {
            throw new NotImplementedException();
        }
    }
}
