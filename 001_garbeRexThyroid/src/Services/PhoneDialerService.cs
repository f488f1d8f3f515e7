/*
 * Opens the system dialer with a number through Xamarin.Essentials. When the device has no dialer,
 * the FeatureNotSupportedException is rethrown wrapped in this file's
 * PhoneFeatureNotSupportedException, and other exceptions pass through unchanged.
 */
using System;
using Xamarin.Essentials;

namespace garbeRex.Thyroid.Services
{
    public class PhoneDialerService : IPhoneDialerService
    {
        public void Open(string phoneNumber)
        {
            try
            {
                PhoneDialer.Open(phoneNumber);
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                throw new PhoneFeatureNotSupportedException(nameof(PhoneDialerService) + " - FeatureNotSupportedException", fnsEx);
            }
        }
    }

    public class PhoneFeatureNotSupportedException : Exception
    {
        public PhoneFeatureNotSupportedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
