// Stand-in for Syncfusion.Licensing: it can't tell a valid key from another, so it counts none as
// valid (the PDF viewer stand-in shows the licence warning); it makes no key and keeps none.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}
