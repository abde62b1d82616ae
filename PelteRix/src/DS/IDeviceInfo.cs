/*
 * Declares one call that returns the device serial number as a string.
 */
namespace PelteRix.DS
{
    public interface IDeviceInfo
    {
        string GetDeviceSerialNumber();
    }
}
