/*
 * Android IDeviceInfo implementation that returns the device serial from Build.Serial.
 */
using PelteRix.DS;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace PelteRix.Droid.DS
{
    public class DeviceInfo : IDeviceInfo
    {
        public string GetDeviceSerialNumber() => Build.Serial;
    }
}
