/*
 * Returns the device's Android API level by parsing the Build.VERSION.Sdk string, e.g. "28" gives
 * 28.
 */
using FenroRio.Platform;
using System;

namespace FenroRio.Droid.Services
{
    public class DeviceApiLevel : IDeviceApi
    {
        public int GetApiLevel()
        {
            return Convert.ToInt32(Android.OS.Build.VERSION.Sdk);
        }
    }
}
