/*
 * Contract to register a Syncfusion license from its key string.
 */
using Syncfusion.Licensing;

namespace garbeRex.Thyroid.Services
{
    public interface ISyncfusionRegistrationService
    {
        void RegisterLicense(string licenseKey);
    }
}
