/*
 * Contract that returns the device culture as a two-letter code string.
 */
using Xamarin.Essentials;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Services
{
    public interface IDeviceLanguageProvider
    {
        string GetTwoLetterCultureCode();
    }
}
