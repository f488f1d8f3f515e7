/*
 * Passes the given license key to Syncfusion's license provider for the Syncfusion components in
 * the app, such as the PDF library.
 */
using Syncfusion.Licensing;

namespace garbeRex.Thyroid.Services
{
    public class SyncfusionRegistrationService : ISyncfusionRegistrationService
    {
        public void RegisterLicense(string licenseKey)
        {
            // Syncfusion
            SyncfusionLicenseProvider.RegisterLicense(licenseKey);
        }
    }
}
