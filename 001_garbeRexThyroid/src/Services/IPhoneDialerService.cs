/*
 * Contract to open a phone dialer for the given number string.
 */
namespace garbeRex.Thyroid.Services
{
    public interface IPhoneDialerService
    {
        void Open(string phoneNumber);

    }
}
