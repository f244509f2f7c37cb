/*
 * Platform hook that opens the device's location settings screen.
 */
namespace FenroRio.Controls.Extras
{
    public interface IAndroidIntent
    {
        void OpenLocationSetting();
    }
}
