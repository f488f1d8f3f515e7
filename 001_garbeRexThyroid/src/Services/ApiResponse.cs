/*
 * Result wrapper holding a success flag, a payload and optional error text.
 */
namespace garbeRex.Thyroid.Services
{
    public class ApiResponse<T>
    {
        public bool IsSuccess { get; set; }
        public T SuccessValue { get; set; }
        public string ErrorMessage { get; set; }
    }
}
