using System.Threading.Tasks;
using garbeRex.Thyroid.Models;
using garbeRex.Thyroid.Repository.Models;
using garbeRex.Thyroid.Repository.Models.ComboData;
using garbeRex.Shared.Models;

namespace garbeRex.Thyroid.Services
{
    /// <summary>
    /// Abstraciton over object to handle http/https requests to api
    /// </summary>
    public interface IApiService
    {        
        /// <summary>
        /// Only a culture code is passed here, no Token, unlike GetEchographyResultAsync below.
        /// </summary>
        Task<ApiResponse<ComboData>> GetComboDataAsync(string currentCulture);
        Task<ApiResponse<EchographyResult>> GetEchographyResultAsync(Echography echography, Token token);
    }
}
