// Stand-in for Syncfusion.Licensing: the licence call is accepted and does nothing, since this stand-in is no licensed product.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string key) { }
    }
}
