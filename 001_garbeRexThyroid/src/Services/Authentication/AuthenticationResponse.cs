/*
 * Carries a login outcome: a Token when IsSuccess is true, otherwise an error message.
 */
using garbeRex.Shared.Models;

namespace garbeRex.Thyroid.Services.Authentication
{
    public class AuthenticationResponse
    {
        public bool IsSuccess { get; set; }
        public Token SuccessValue { get; set; }
        public string ErrorMessage { get; set; }
    }
}
