// Stand-in for Syncfusion.Licensing: no licence server can be had here, so every key is refused and recorded as not valid;
// the controls keep working as unlicensed ones do.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string key) => System.Console.Error.WriteLine("[licence] Syncfusion key refused: not valid");
    }
}
