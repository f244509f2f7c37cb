/*
 * Platform hooks that apply a style kit's colors and report the API level.
 */
using FenroRio.Styles;

namespace FenroRio.Platform
{
    public interface IDeviceStyle
    {
        void SetColorStyle(FenroRioStyleKit style);
    }

    public interface IDeviceApi
    {
        int GetApiLevel();
    }
}
