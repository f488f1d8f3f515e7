/*
 * Reports the lowercase two-letter ISO language code of the culture the operating system was
 * installed with, for example "en".
 */
using System.Globalization;

namespace garbeRex.Thyroid.Services
{
    public class DeviceLanguageProvider : IDeviceLanguageProvider
    {
        public string GetTwoLetterCultureCode()
        {
            return CultureInfo.InstalledUICulture.TwoLetterISOLanguageName.ToLower();
        }
    }
}
